// A server reply: {err, errmsg, val}, err 200 meaning success.
using System.Collections;

namespace Paca.Url
{
    public class Msg
    {
        public int err;
        public string errmsg;
        public Hashtable val;
    }
}
