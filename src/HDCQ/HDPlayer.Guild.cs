/*
 * Declares the player's guild operations: listing, creating, joining, ranks, buildings, donations,
 * pets, mining, fishing and the guild boss. Each one throws NotImplementedException whenever it is
 * called, and none reads or changes Guild.Guilds or Guild.TotalMembers.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        public Task <List <IGuildApplyInfo> > GetGuildList() => throw new NotImplementedException();
        public Task <IGuildApplyInfo> CreateGuild(string guildName, int icon, int beast) => throw new NotImplementedException();
        public Task ChangeGuildIcon(int icon) => throw new NotImplementedException();
        public Task Dissolve() => throw new NotImplementedException();
        public Task <GuildCode> ApplyJoinGuild(int id) => throw new NotImplementedException();
        public Task <GuildCode> ApproveJoinGuild(int uid, bool approve) => throw new NotImplementedException();
        public Task <GuildCode> Appoint(int uid, GuildPositionType title) => throw new NotImplementedException();
        public Task QuitGuild() => throw new NotImplementedException();
        public Task <IGuildApplyInfo> GetGuildInfo() => throw new NotImplementedException();
        public Task <List <IGuildApplicationInfo> > GetGuildApplicationList() => throw new NotImplementedException();
        public Task <List <IGuildPet> > GetGuildPetList() => throw new NotImplementedException();
        public Task <List <BibiData> > GetGuildMessageList() => throw new NotImplementedException();
        public Task <List <GuildJournal> > GetGuildJournal() => throw new NotImplementedException();
        public Task <GuildCode> StartCollection(GuildBuildingType buildingType) => throw new NotImplementedException();
        public Task <GuildCode> Donate(GuildBuildingType buildingType, DonateType donateType) => throw new NotImplementedException();
        public Task <GuildCode> UpgrateGuildBuilding(GuildBuildingType buildingType) => throw new NotImplementedException();
        public Task <IFeadBeastResult> FeedBeast(int beastId, int count) => throw new NotImplementedException();
        public Task <List <IGuildMemberInfo> > GetGuildMemberList() => throw new NotImplementedException();
        public Task <GuildCode> SetNotice(string notice) => throw new NotImplementedException();
        public Task <GuildCode> SetDeclaration(string dec) => throw new NotImplementedException();
        public Task LeaveMessage(string content) => throw new NotImplementedException();
        public Task <IGuildPet> OpenGuildPet(int petId) => throw new NotImplementedException();
        public Task <GuildCode> EquipGuildPet(int petId, bool equip) => throw new NotImplementedException();
        public Task <List <IGuildBuilding> > GetGuildBuilding(GuildBuildingType type) => throw new NotImplementedException();
        public Task <GuildCode> GuildExchange(GuildBuildingType type, int id) => throw new NotImplementedException();
        public Task <int> Fish() => throw new NotImplementedException();
        public Task <IGuildMinerInfo> StartGuildMining(int minerId, int mineId) => throw new NotImplementedException();
        public Task <GuildCode> CollectionGuildMining(int minerId) => throw new NotImplementedException();
        public Task <IGuildApplyInfo> QueryGuildInfo(int guildId) => throw new NotImplementedException();
        public Task <int> DonateGoods(List <Item> goods) => throw new NotImplementedException();
        public Task <GuildCode> BuyGuildBossCount() => throw new NotImplementedException();
        public Task <GuildCode> OpenGuildBoss(int bossId) => throw new NotImplementedException();
        public Task <IGuildBossInfo> EnterGuildBoss(int bossId) => throw new NotImplementedException();
        public Task <double> EndGuildBoss(int bossId, double attack) => throw new NotImplementedException();
        public Task <GuildCode> SendGuildBossReward(int bossId) => throw new NotImplementedException();
        public Task <List <RankData> > GetGuildBossRank(int bossId) => throw new NotImplementedException();
        public Task <List <IGuildBossInfo> > GetGuildBossList() => throw new NotImplementedException();
    }
}
