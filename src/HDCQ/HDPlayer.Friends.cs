namespace HDCQ
{
    public partial class HDPlayer
    {
        public Task <List <Friend> > GetFriends() => throw new NotImplementedException();
        public Task <List <Notice> > GetAddFriendNotices() => throw new NotImplementedException();
        public Task <bool> ApplyAddFriend(int id) => throw new NotImplementedException();
        public Task <Friend> AddFriend(int id) => throw new NotImplementedException();
        public Task RemoveFriend(int id) => throw new NotImplementedException();
        public Task SendFriendPhysical(int id) => throw new NotImplementedException();
        public Task SendAllFriendsPhysical() => throw new NotImplementedException();
        public Task ReceiveFriendPhysical(int id) => throw new NotImplementedException();
    }
}
