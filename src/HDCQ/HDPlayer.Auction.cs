/*
 * Declares the player's auction house operations: consigning, buying, listing, filtering and
 * cancelling. Each one throws NotImplementedException whenever it is called, and none touches
 * AuctionHouse.Items.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        public AuctionItem Consign(int type, int price, int count, int id) => throw new NotImplementedException();
        public EquipInfo BuyAuctionItem(int id, int count) => throw new NotImplementedException();
        public List <AuctionItem> GetSelfAuctionItems() => throw new NotImplementedException();
        public List <AuctionItem> GetAuctionItems(ObjectType objType, int heroType) => throw new NotImplementedException();
        public EquipInfo CancelConsign(int id) => throw new NotImplementedException();
        public List <AuctionItem> GetDetailAuctionItems(int type, int level) => throw new NotImplementedException();
    }
}
