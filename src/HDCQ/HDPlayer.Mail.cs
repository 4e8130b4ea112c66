/*
 * Lists and claims the mails in Data.mails. State 0 marks an unclaimed mail, and claiming passes
 * its items to AddItems and then sets the state to 1.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        public Task <List <Mail> > GetMail()
        {
            return(Task.FromResult(Data.mails));
        }

        public Task <bool> GetMailItem(int id)
        {
            // Only unclaimed mails match, so a second claim returns false.
            var mail = Data.mails.FirstOrDefault(m => m.id == id && m.state == 0);
            if (mail == null)
            {
                return(Task.FromResult(false));
            }
            AddItems(mail.items);
            mail.state = 1;
            return(Task.FromResult(true));
        }

        public Task <bool> GetAllMailItem()
        {
            // ToList snapshots the matches before their states change. The result is true only if
            // at least one mail was claimed.
            var mails = Data.mails.Where(m => m.state == 0).ToList();
            foreach (var mail in mails)
            {
                AddItems(mail.items);
                mail.state = 1;
            }
            return(Task.FromResult(mails.Count > 0));
        }
    }
}
