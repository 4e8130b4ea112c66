namespace HDCQ
{
    public partial class HDPlayer
    {
        public Task <HDCQ.PVPShipInfo> GetPVPShipInfoBuUid(int uid) => throw new NotImplementedException();
        public Task <PVPShipInfo> GetPvPShipInfoByUID(int sid, int uid) => throw new NotImplementedException();
        public Task BuyPvPCount() => throw new NotImplementedException();
        public Task <PvPMatch> PvPMatch() => throw new NotImplementedException();
        public Task <List <Item> > PvPResult(PvPMatch battle, bool win) => throw new NotImplementedException();
        public Task <List <PvPRecord> > PvPRecord() => throw new NotImplementedException();
        public Task HonorExchange(int id) => throw new NotImplementedException();
        public Task <PvPPlayerInfo> GetPvPInfo() => throw new NotImplementedException();
    }
}
