/*
 * Reads and edits Data.playerInfo, wrapping each synchronous result in a completed Task. Setters
 * check table membership or the name filter first; when a check fails they return false or -1 and
 * change nothing.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        public Task <LoginInitResult> LoginInit()
        {
            return(Task.FromResult(PushInformationData()));
        }

        public Task <PlayerInfo> GetPlayerInfo()
        {
            return(Task.FromResult(Data.playerInfo));
        }

        public Task <List <int> > GetInfoState()
        {
            // Returns a one-element list holding the number of mails still at state 0.
            return(Task.FromResult(new List <int> { Data.mails.Count(m => m.state == 0) }));
        }

        public Task SetNewGuideNumber(int num)
        {
            Data.playerInfo.newGuide = num;
            return(Task.CompletedTask);
        }

        public Task <bool> SetPlayerIcon(int val)
        {
            if (!GameTables.头像.Any(h => h.ID == val))
            {
                return(Task.FromResult(false));
            }
            Data.playerInfo.icon = val;
            return(Task.FromResult(true));
        }

        public Task <Tuple <int, int> > test()
        {
            // Returns gold first and diamond second.
            return(Task.FromResult(Tuple.Create(Data.playerInfo.gold, Data.playerInfo.diamond)));
        }

        public Task PostLog(string log)
        {
            Log.Info("client log of {0}: {1}", PID, log);
            return(Task.CompletedTask);
        }

        public Task <bool> ChangeUserName(string name)
        {
            // The free rename works only while renameCount is 0; once it has been used, only
            // RechangeUserName can rename.
            if (Data.playerInfo.renameCount > 0 || !GameTables.NameFilter.Check(name))
            {
                return(Task.FromResult(false));
            }
            Data.playerInfo.name = name;
            Data.playerInfo.renameCount++;
            return(Task.FromResult(true));
        }

        public Task <int> RechangeUserName(string name)
        {
            var cost = GameTables.Const("改名钻石");
            // Diamonds are checked and subtracted here directly, not through Pay. The method
            // returns the remaining diamonds, or -1 if the check or the name filter fails.
            if (Data.playerInfo.diamond < cost || !GameTables.NameFilter.Check(name))
            {
                return(Task.FromResult(-1));
            }
            Data.playerInfo.diamond -= cost;
            Data.playerInfo.name     = name;
            Data.playerInfo.renameCount++;
            return(Task.FromResult(Data.playerInfo.diamond));
        }

        public Task <bool> ChooseTitle(int title)
        {
            // A title is accepted only if its row's Vip is at most the player's vip.
            if (!GameTables.称号.Any(t => t.ID == title && t.Vip <= Data.playerInfo.vip))
            {
                return(Task.FromResult(false));
            }
            Data.playerInfo.title = title;
            return(Task.FromResult(true));
        }
    }
}
