using System;
using System.Collections;
using System.Collections.Generic;
using Paca.Url;
using Xunit;

namespace Tests
{
    // The module's server calls against the backend stand-in, started here on a free port.
    public class BackendTests : IDisposable
    {
        readonly Server.Backend backend = Server.Program.Start(0, Server.Program.DefaultDataDir());

        public BackendTests()
        {
            Run.Host("WeldadexMain", Run.Launch("edit"));
            Connection.GetConnection().serveraddress = "http://127.0.0.1:" + backend.Port + "/api";
        }

        public void Dispose()
        {
            backend.Stop();
            Connection.GetConnection().serveraddress = Paca.Global.GlobalData.GetOne().getServerAddress()[0];
        }

        static void Frames() { Host.Program.Frames(3); }

        [Fact]
        public void ProductListComesBackAsOnePage()
        {
            Hashtable page = null;
            ProductPanelData.Instance.Page = 0;
            ProductCategoryManager.Instance.InitChoiceItem(() => DataManager.Instance.CreateInterface().getproductlist(null, o => page = (Hashtable)o));
            Frames();
            Frames();
            Assert.NotNull(page);
            Assert.Equal(15, ((ArrayList)page["list"]).Count);
            Assert.Equal(2, Convert.ToInt32(page["pagetotal"]));
        }

        [Fact]
        public void AnErrorCodeReachesOnReturnErr()
        {
            var codes = new List<object>();
            EventManager.Instance.RemoveListening(EventKey.OnReturnErr);
            EventManager.Instance.RegisterEvent(EventKey.OnReturnErr, codes.Add);
            bool called = false;
            DataManager.Instance.CreateInterface().getProductDetail("no-such-product", "sku", o => called = true, null);
            Frames();
            EventManager.Instance.RemoveListening(EventKey.OnReturnErr);
            Assert.Equal(new object[] { 404 }, codes.ToArray());
            Assert.False(called);
        }
    }
}
