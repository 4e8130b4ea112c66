namespace HDCQ
{
    public partial class HDPlayer
    {
        public Task <bool> GetSignState() => throw new NotImplementedException();
        public Task <List <Quest> > GetQuests() => throw new NotImplementedException();
        public Task <bool> GetQuestsReward(int questID) => throw new NotImplementedException();
        public Task <int> UpdateDailyQuestProgress(int id, int progress) => throw new NotImplementedException();
    }
}
