/*
 * Keeps guild, home and auction data in static registries loaded from the database. Guilds are
 * keyed by id, and TotalMembers indexes every member of every loaded guild by uid. A Guild marks
 * itself changed when its data changes, and Update saves only those guilds through Dao.SaveRows.
 * Home.NewDay resets counters in memory only; they reach the database when Save runs.
 */
namespace HDCQ
{
    public class GuildMember
    {
        public long     uid;
        public int      guildId;
        public DateTime lastLogin;
    }

    public class Guild
    {
        public static Dictionary <int, Guild>        Guilds       = new Dictionary <int, Guild>();
        public static Dictionary <long, GuildMember> TotalMembers = new Dictionary <long, GuildMember>();

        public int                id;
        public string             name;
        public int                donateCount;
        public List <GuildMember> members = new List <GuildMember>();
        /// <summary>
        /// Set by PlayerLogin and ClearDataWhenNewDay, and cleared by SaveGuild.
        /// </summary>
        private bool              changed;

        public static void Load()
        {
            Guilds       = DatabaseMysql.QueryObjects <Guild>("select * from guild;").ToDictionary(g => g.id);
            // Built from each loaded guild's members list. A uid listed in two guilds makes
            // ToDictionary throw.
            TotalMembers = Guilds.Values.SelectMany(g => g.members).ToDictionary(m => m.uid);
        }

        public static Guild GetGuild(int id)
        {
            return(Guilds.GetValueOrDefault(id));
        }

        public static void Update()
        {
            // SaveGuild does not change Guilds, so the dictionary can be enumerated while saving.
            foreach (var guild in Guilds.Values.Where(g => g.changed))
            {
                guild.SaveGuild();
            }
        }

        public void PlayerLogin(HDPlayer player)
        {
            // The indexer throws KeyNotFoundException when the player is in no guild's member
            // list. It marks this guild changed whatever guild holds the member.
            TotalMembers[player.PID].lastLogin = DateTime.Now;
            changed = true;
        }

        public void ClearDataWhenNewDay()
        {
            donateCount = 0;
            changed     = true;
        }

        public void SaveGuild()
        {
            // Writes this guild's public fields as one REPLACE row, then clears changed so Update
            // skips it until the next change.
            Dao.SaveRows("guild", new[] { this });
            changed = false;
        }
    }

    public class Home
    {
        public static Dictionary <long, Home> Homes = new Dictionary <long, Home>();

        public long uid;
        public int  battleCount;

        public static void Load()
        {
            Homes = DatabaseMysql.QueryObjects <Home>("select * from home;").ToDictionary(h => h.uid);
        }

        public static void NewDay()
        {
            foreach (var home in Homes.Values)
            {
                // Only in memory; Save persists it.
                home.battleCount = 0;
            }
        }

        public static void Save()
        {
            // Writes every home, changed or not, in one batch.
            Dao.SaveRows("home", Homes.Values);
        }
    }

    public static class AuctionHouse
    {
        public static List <AuctionItem> Items = new List <AuctionItem>();

        public static void Load()
        {
            // Replaces the whole list with the table's current rows.
            Items = DatabaseMysql.QueryObjects <AuctionItem>("select * from auction;");
        }
    }
}
