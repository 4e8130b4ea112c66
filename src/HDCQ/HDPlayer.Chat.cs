/*
 * Runs a global chat. Each message is checked against MuteList and ChatFilter, then appended to a
 * shared static list that keeps the 50 newest. It is pushed to every online player who has bibi
 * turned on.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        public static List <BibiData> Bibis = new List <BibiData>();

        public Task ChangeBibi(bool val)
        {
            Data.playerInfo.bibi = val;
            return(Task.CompletedTask);
        }

        public Task <List <BibiData> > SendBibi(string content)
        {
            // MuteList is matched against the string form of PID.
            if (MuteList.Contains(PID.ToString()) || !GameTables.ChatFilter.Check(content))
            {
                return(Task.FromResult <List <BibiData> >(null));
            }
            var bibi = new BibiData { uid = PID, name = Data.playerInfo.name, content = content, time = DateTime.Now };
            Bibis.Add(bibi);
            // At most 50 entries; the oldest is dropped first.
            if (Bibis.Count > 50)
            {
                Bibis.RemoveAt(0);
            }
            // Skips the sender, offline players and players who turned bibi off.
            foreach (var player in Dao.AllPlayer.Values.Where(p => p.Online && p.Data.playerInfo.bibi && p != this))
            {
                player.Connection.OnBibi(bibi);
            }
            // Returns the shared list itself, not a copy.
            return(Task.FromResult(Bibis));
        }
    }
}
