/*
 * Handles friends. A request is stored as a notice on the target; accepting removes it and adds a
 * Friend entry on both sides. A player may send physical points to each friend once per day,
 * tracked by a daily key. The receiver claims each gift one at a time.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        public async Task <List <Friend> > GetFriends()
        {
            return(Data.playerServerData.friends);
        }

        public async Task <List <Notice> > GetAddFriendNotices()
        {
            return(Data.playerServerData.notices);
        }

        public async Task <bool> ApplyAddFriend(int id)
        {
            var other = Dao.AllPlayer.GetValueOrDefault(id);
            // Refuses unknown players, oneself, a request already pending with the target, and a
            // player who is already a friend.
            if (other == null || other == this || other.Data.playerServerData.notices.Any(n => n.uid == PID) || Data.playerServerData.friends.Any(f => f.uid == id))
            {
                return(false);
            }
            other.Data.playerServerData.notices.Add(new Notice { uid = PID, name = Data.playerInfo.name });
            return(true);
        }

        public async Task <Friend> AddFriend(int id)
        {
            var other = Dao.AllPlayer.GetValueOrDefault(id);
            // RemoveAll returns 0 when no request from id is pending, so it accepts only a real
            // request and clears every copy of it.
            if (Data.playerServerData.notices.RemoveAll(n => n.uid == id) == 0 || other == null)
            {
                return(null);
            }
            other.Data.playerServerData.friends.Add(new Friend { uid = PID, name = Data.playerInfo.name });
            var friend = new Friend { uid = id, name = other.Data.playerInfo.name };
            Data.playerServerData.friends.Add(friend);
            return(friend);
        }

        public async Task RemoveFriend(int id)
        {
            Data.playerServerData.friends.RemoveAll(f => f.uid == id);
            // Removes the link on both sides. The other side is skipped if that player is not
            // loaded.
            Dao.AllPlayer.GetValueOrDefault(id)?.Data.playerServerData.friends.RemoveAll(f => f.uid == PID);
        }

        public async Task SendFriendPhysical(int id)
        {
            var other = Dao.AllPlayer.GetValueOrDefault(id);
            // TryAdd fails while "送体力" + id is already in daily, so each friend gets one gift
            // until daily no longer holds that key.
            if (other != null && Data.playerServerData.friends.Any(f => f.uid == id) && Data.playerServerData.daily.TryAdd("送体力" + id, 1))
            {
                other.Data.playerServerData.physicals.Add(PID);
            }
        }

        public async Task SendAllFriendsPhysical()
        {
            foreach (var friend in Data.playerServerData.friends)
            {
                // Each friend goes through the same checks, so friends already sent to today are
                // skipped.
                await SendFriendPhysical((int)friend.uid);
            }
        }

        public async Task ReceiveFriendPhysical(int id)
        {
            // Remove returns false when no gift from id is pending, and it takes only one entry
            // per call.
            if (Data.playerServerData.physicals.Remove(id))
            {
                Data.playerInfo.physical += GameTables.Const("好友体力");
            }
        }
    }
}
