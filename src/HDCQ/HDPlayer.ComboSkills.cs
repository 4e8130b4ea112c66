namespace HDCQ
{
    public partial class HDPlayer
    {
        public void PromoteComboSkillGS(int skillId, int type) => throw new NotImplementedException();
        public Task <bool> UpgrateComboSkill(int skillId) => throw new NotImplementedException();
    }
}
