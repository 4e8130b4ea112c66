/*
 * Tracks quest progress in playerServerData.quests against each task row's Target and pays a
 * quest's Reward once, when progress exactly equals that Target.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        public async Task <bool> GetSignState()
        {
            return(Data.playerServerData.daily.ContainsKey("每日签到"));
        }

        public async Task <List <Quest> > GetQuests()
        {
            return(Data.playerServerData.quests);
        }

        public async Task <bool> GetQuestsReward(int questID)
        {
            var row   = GameTables.任务.Find(q => q.ID == questID);
            // Matches only when progress equals Target exactly and the quest is not yet done. done
            // is set before AddItems runs.
            var quest = Data.playerServerData.quests.Find(q => q.id == questID && q.progress == row.Target && !q.done);
            if (quest == null)
            {
                return(false);
            }
            quest.done = true;
            AddItems(row.Reward);
            return(true);
        }

        public async Task <int> UpdateDailyQuestProgress(int id, int progress)
        {
            var row   = GameTables.任务.Find(q => q.ID == id);
            var quest = Data.playerServerData.quests.Find(q => q.id == id);
            if (quest == null)
            {
                // The first report for an id creates its quest entry.
                Data.playerServerData.quests.Add(quest = new Quest { id = id });
            }
            // Progress is replaced, not added, and capped at Target: a report of 12 against a
            // Target of 10 stores 10.
            return(quest.progress = Math.Min(progress, row.Target));
        }
    }
}
