namespace HDCQ
{
    public partial class HDPlayer
    {
        public Task <bool> UnlockRuneSlot(byte index, int heroId) => throw new NotImplementedException();
        public Task <bool> SetRuneItem(int heroId, byte index, int runeId) => throw new NotImplementedException();
        public Task <bool> UpgradeRuneItem(int runeId) => throw new NotImplementedException();
        public Task <UpgradeRuneRet> UpgradeRuneItemOneKey(int runeId) => throw new NotImplementedException();
    }
}
