/*
 * Declares the player's activity entry points: reward claims, gift codes, draws, trials,
 * investment purchase and seasonal exchanges. Each one is expression-bodied and throws
 * NotImplementedException whenever it is called. Callers therefore get that exception instead of a
 * task or a value, and no player state is read or changed here.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        public Task <List <HDCQ.Activity> > GetActivity() => throw new NotImplementedException();
        public Task GetDailyRechageActivityReward(int activityLevel) => throw new NotImplementedException();
        public Task GetDailySpendActivityReward(int activityLevel) => throw new NotImplementedException();
        public Task GetSevenUpReward(int day) => throw new NotImplementedException();
        public Task <List <HDCQ.Activity> > GetOuterActivies() => throw new NotImplementedException();
        public Task <bool> GetActivityReward(ActivityType type, int id) => throw new NotImplementedException();
        public Task <bool> GetActiveCodeGift(string code) => throw new NotImplementedException();
        public Task <ChaoJiXingYunRet> GetChaoJiXingYun() => throw new NotImplementedException();
        public char Trial(int id) => throw new NotImplementedException();
        public Task <bool> BuyChengZhangJiJin() => throw new NotImplementedException();
        public Task <ActivityInfo> GetActivityInfo() => throw new NotImplementedException();
        public Task <int> GetInvitedCount() => throw new NotImplementedException();
        public Task <TenGetRet> TenGet(int type, int count, bool force) => throw new NotImplementedException();
        public Task <DrewSkyMiniRet> DrewSkyMini() => throw new NotImplementedException();
        public Task <int> HalloweenChange() => throw new NotImplementedException();
        public Task <Item> XmasChange() => throw new NotImplementedException();
    }
}
