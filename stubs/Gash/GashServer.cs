// Stand-in for GASH's payment server (a billing service, not reached): a small HTTP server on 127.0.0.1 that
// answers the client's JSON posts as GASH_API reads them. /Info lists the products it is given; /UserPin (a
// point card) and /ResBuy (a purchase) answer unpaid (RetID 0, "unpaid") unless a test's own call pays the
// next one. Built into the GameServer program (--gash PORT); GAMES_HOSTS points the client at it.
using System.IO;
using System.Net;
using System.Text;

namespace GameServer
{
    public class GashServer : HttpServer
    {
        // the products /Info lists: a JSON array of GASH items (Item, Name, Currency, Price, About, Count)
        public string Products = "[]";

        bool m_PayNextBuy;

        // For tests only: the next purchase is paid.
        public void PayNextBuyForTest()
        {
            m_PayNextBuy = true;
        }

        // requests as "path body"
        protected override byte[] Answer(HttpListenerContext context)
        {
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            string path = context.Request.Url.AbsolutePath;
            Log(path + " " + body);
            string answer = Answer(path);
            context.Response.ContentType = "application/json";
            return answer != null ? Encoding.UTF8.GetBytes(answer) : null;
        }

        string Answer(string path)
        {
            switch (path)
            {
                case "/Info":
                    return "{\"RetID\":1,\"RetStr\":\"\",\"Get_BannerImgURL\":\"\",\"Get_Res\":" + Products + "}";
                case "/UserPin":
                    return "{\"RetID\":0,\"RetStr\":\"unpaid\"}";
                case "/ResBuy":
                    if (!m_PayNextBuy)
                        return "{\"RetID\":0,\"RetStr\":\"unpaid\"}";
                    m_PayNextBuy = false;
                    return "{\"RetID\":1,\"Get_URL\":\"http://127.0.0.1:" + m_Port + "/Paid\"}";
            }
            return null;
        }
    }
}
