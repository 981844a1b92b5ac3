using System;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Autosave and resume (J12), save and leave (J13), the local database (J16): starts of the module on one run folder.
    public class SavingTests
    {
        [Fact]
        public void AutosaveWritesTheEditedDesignAndTheNextStartResumesIt()
        {
            string run = Run.NewRun();
            // The sofa moved, turned and made longer, as dragging, twisting and the length slider set it.
            Action edit = () =>
            {
                Transform sofa = ProductsController.Instance.products.Single(p => p.GetComponent<ProductsInfo>().productItemData.id == "5bd7d55a8a580aba478b45c4");
                ProductsController.Instance.CurrentProduct = sofa;
                sofa.position = new Vector3(1, 0, 0.5f);
                sofa.rotation = Quaternion.Euler(0, 90, 0);
                sofa.localScale = new Vector3(1.5f, 1, 1);
                sofa.GetComponent<ProductsInfo>().productItemData.Length = 150;
            };
            string file = null;
            // The first draft, two seconds after the design opened, already holds the design's four products.
            Action first = () => Assert.Equal(5, File.ReadAllText(file = Path.Combine(Application.persistentDataPath, "sal5b2a0e155ad2eb")).Split(new[] { "\"uid\"" }, 0).Length);
            string log = Run.In(run, null, Run.Launch("edit"), "frames 300\nclick button_CloseCanChangeView", first, edit,
                "wait 61\nkey Escape\ntree MessageNoTitle(Clone)\nclick MessageNoTitle(Clone)/Button_Cancle");
            Assert.Contains("Text_Contont (540, 960, 0) text=\"Quit the editor?\"", log);
            Assert.Contains("[activity] currentActivity.Finish()", log);
            string draft = File.ReadAllText(file);
            Assert.Contains("\"model_Position_x\":\"1000\",\"model_Position_y\":\"500\",\"model_Position_z\":\"0\"", draft);

            log = Run.In(run, null, Run.Launch("edit"), "frames 5\nclick Button_GoOn\nframes 250\ntree");
            Assert.Matches(@"\n\d+ \(1, 0, 0\.5\) rot=\(0, 90, 0\) scale=\(1\.5, 1, 1\)\n  Box .* hidden\n  sofa\.obj", log);
            Assert.Matches(@"\n\d+ \(-1\.2, 0, -0\.6\) rot=\(0, 270, 0\)\n  Box .* hidden\n  table\.obj", log);
            // The lamp hangs from its point and the picture stands out from the wall, as before: their placing types came back.
            Assert.Matches(@"\n\d+ \(-1\.2, 2\.8, -0\.6\)\n  Box \(-1\.2, 2\.45, -0\.6\) .* hidden\n  lamp\.obj", log);
            Assert.Matches(@"\n\d+ \(0, 1\.5, 2\)\n  Box \(0, 1\.5, 1\.985\) .* hidden\n  frame\.obj", log);

            // A draft whose sofa has since left the catalogue still resumes: the other products load and the sofa keeps its box.
            File.WriteAllText(file, draft.Replace("5bd7d55a8a580aba478b45c4", "5bd7d55a8a580aba478b4599"));
            log = Run.In(run, null, Run.Launch("edit"), "frames 5\nclick Button_GoOn\nframes 250\ntree");
            Assert.Matches(@"\n\d+ \(1, 0, 0\.5\) rot=\(0, 90, 0\) scale=\(1\.5, 1, 1\)\n  Box [^\n]*(?<!hidden)\n(?!  sofa\.obj)", log);
            Assert.Matches(@"\n\d+ \(-1\.2, 0, -0\.6\) rot=\(0, 270, 0\)\n  Box .* hidden\n  table\.obj", log);
            Assert.Matches(@"\n\d+ \(0, 1\.5, 2\)\n  Box \(0, 1\.5, 1\.985\) .* hidden\n  frame\.obj", log);
        }

        [Fact]
        public void APhotoDesignIsSavedWithItsNameAndRoomTypeThenLeft()
        {
            // The backend is down for a second save, and back before leaving.
            int port = 0;
            string failed = null, cleared = null;
            string log = Run.In(Run.NewRun(), null, Run.Launch("photo"), "wait 8\nclick stepFirst_Next\nwait 1\nclick stepOneButton_Next\nclick Warning_Enter\nwait 5",
                "click button_Quit\ntree MessageNoTitle(Clone)\nclick MessageNoTitle(Clone)/Button_GoOn",
                "type MessageInput(Clone)/InputField\nclick MessageInput(Clone)/Button_GoOn\ntree UIRoot",
                "type MessageInput(Clone)/InputField Corner sofa\nchoose MessageInput(Clone)/Dropdown 2\nclick MessageInput(Clone)/Button_GoOn\ntree UIRoot",
                (Action)(() => { port = Host.Program.Backend.Port; Host.Program.Backend.Stop(); }),
                (Action)(() => failed = Run.More("click button_Three_SaveAndQuit", "click MessageInput(Clone)/Button_GoOn", "wait 1", "tree UIRoot")),
                (Action)(() => Host.Program.Backend.Listen(port)),
                (Action)(() => cleared = Run.More("click button_Quit", "click MessageNoTitle(Clone)/Button_GoOn", "click button_Quit", "click LittleWindows/ClickToCancle(Clone)#2",
                    "click button_Three_EmptyEvery", "tree LittleWindows", "click button_Wait")),
                "click button_Quit\ntree MessageNoTitle(Clone)\nclick MessageNoTitle(Clone)/Button_Cancle");
            Assert.Contains("text=\"The design is not saved. Quit anyway?\"", log);
            // An empty name is refused with a notice, and the dialog stays.
            Assert.Matches("ErrMsg\\(Clone\\) .*\n    Text .* text=\"Please enter a name\"", log);
            // A failed save takes the saving overlay away, says so and gives the design back.
            Assert.DoesNotContain("Saving(Clone)", failed);
            Assert.Matches("ErrMsg\\(Clone\\) .*\n    Text .* text=\"Upload failed\"", failed);
            Assert.DoesNotContain("LittleWindows", failed);
            Assert.Contains("\n  Panel_Menu (", failed);
            Assert.Contains("Panel_Saved(Clone)", log);
            // The saved exit prompt, left once with continue and once with a tap beside it, leaves nothing behind: clear all then has one backdrop.
            Assert.Contains("LittleWindows (540, 960, 0)\n  ClickToCancle(Clone) (540, 960, 0)\n    warning_text (540, 960, 0)\n  panal_ClearAll (540, 960, 0)\n", cleared);
            Assert.DoesNotContain("Quit the editor?", cleared);
            Assert.InRange(log.IndexOf("text=\"Quit the editor?\""), 0, log.IndexOf("[activity] currentActivity.Finish()"));

            Server.Backend backend = Host.Program.Backend;
            Server.JObj design = backend.Designs[DataManager.Instance.slide_page_id];
            Assert.Equal("Corner sofa", design.Str("name"));
            Assert.Equal("Dining room", design.Str("application"));
            Server.JObj setting = backend.CameraSettings[design.Str("camersetting_id")];
            Assert.True(backend.Uploads.ContainsKey(setting.Obj("arlayout").Str("filesrc")));
            var tags = backend.Records.Select(r => r.Str("tag")).ToList();
            int visit = tags.LastIndexOf("cranberry.magicBox.realPhotos.visit");
            Assert.True(visit >= 0 && tags.IndexOf("cranberry.magicBox.realPhotos.newAddPro", visit) > visit && tags.IndexOf("cranberry.magicBox.realPhotos.cancel", visit) > visit);
        }

        static long Count(string db, string sql)
        {
            using (var c = new SqliteConnection("URI=file:" + db))
            {
                c.Open();
                using (var cmd = new SqliteCommand(sql, c)) return Convert.ToInt64(cmd.ExecuteScalar());
            }
        }

        [Fact]
        public void TheLocalDatabaseIsCopiedOnTheFirstRunAndKeepsUseCountsAndModelEntries()
        {
            string run = Run.NewRun();
            string[] add = { "wait 12\nclick Button_Place\nwait 3\nclick MessageOnlyClose(Clone)/Button_Close\nwait 1\nclick Button_AddProduct\nwait 3\nclick ProductItem\nwait 2" };
            string first = Run.In(run, null, Run.Launch("ar"), add);
            string db = Path.Combine(Application.persistentDataPath, "model.db");
            const string uses = "SELECT UseCount FROM Product WHERE Name = '5bd7d55a8a580aba478b45c4'";
            long once = Count(db, uses);
            string second = Run.In(run, null, Run.Launch("ar"), add);
            Assert.Contains("CopyEnd", first);
            Assert.DoesNotContain("CreateDataSource", second);
            Assert.Equal(1, once);
            Assert.Equal(2, Count(db, uses));
            Assert.Equal(1, Count(db, "SELECT count(*) FROM FileModel WHERE Name = 'table.obj' AND ProductName = '5bd7d55a8a580aba478b45c3'"));
            Assert.Equal(1, Count(db, "SELECT count(*) FROM FileModel WHERE Name = 'sofa.obj' AND ProductName = '5bd7d55a8a580aba478b45c4'"));
        }
    }
}
