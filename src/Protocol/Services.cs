/*
 * Connects the game's services to clients: each stub registers an implementation under a service
 * name and its interface type. ClientProxy turns each client event into a Push on its User with
 * the event name and its arguments.
 */
namespace Server.Protocol
{
    public interface IGameServiceImpl
    {
        Task <LoginInitResult> Login(HDPlayer hdPlayer);
        Task <LoginInitResult> CreateRole(HDPlayer hDPlayer, string name, int icon);
    }

    public class IGameServiceStub : ServiceStub
    {
        public IGameServiceStub(IGameServiceImpl impl) : base("IGameService", typeof(IGameServiceImpl), impl)
        {
        }
    }

    public class IHdGameServiceStub : ServiceStub
    {
        public IHdGameServiceStub(IHdGameServiceImpl impl) : base("IHdGameService", typeof(IHdGameServiceImpl), impl)
        {
        }
    }

    public class ClientProxy
    {
        /// <summary>
        /// Set once in the constructor; HDPlayer passes itself, so every push from this proxy
        /// reaches that player.
        /// </summary>
        private User user;

        public ClientProxy(User user)
        {
            this.user = user;
        }

        public void OnUnknownError()
        {
            user.Push("OnUnknownError");
        }

        public void OnActivityState()
        {
            user.Push("OnActivityState");
        }

        public void OnClearDataWhenNewDay(LoginInitResult data)
        {
            user.Push("OnClearDataWhenNewDay", data);
        }

        public void OnZoumadeng(string content, string beginTime, string loop, string duration)
        {
            user.Push("OnZoumadeng", content, beginTime, loop, duration);
        }

        public void OnPlayerInfo(PlayerInfo info)
        {
            user.Push("OnPlayerInfo", info);
        }

        public void OnBibi(BibiData bibi)
        {
            user.Push("OnBibi", bibi);
        }
    }
}
