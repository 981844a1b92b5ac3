// The maker's connection settings: the server address and the signed-in user's token.
using Paca.Global;

namespace Paca.Url
{
    public class Connection
    {
        static Connection one;
        /// <summary>
        /// Set on the first GetConnection call; only the first listed server address is used, and
        /// an empty list throws.
        /// </summary>
        public string serveraddress = GlobalData.GetOne().getServerAddress()[0];
        public string uid = string.Empty, token = string.Empty;

        public static Connection GetConnection()
        {
            if (one == null)
                one = new Connection();
            return one;
        }

        public void setUserInfo(string uid, string username, string password, string platform, string token)
        {
            this.uid = uid;
            // PrepareParam copies the token when it runs, so requests prepared earlier keep the
            // old one.
            this.token = token;
        }
    }
}
