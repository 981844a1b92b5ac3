// Backend stand-in: answers the maker's commands from the seed data and keeps what the module sends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using LZStringCSharp;

namespace Server
{
    public class ApiError : Exception
    {
        public int Code;
        public ApiError(int code, string msg) : base(msg) { Code = code; }
    }

    public class Backend
    {
        const int RelatedPageSize = 3;
        readonly object gate = new object();
        HttpServer http;
        int counter;
        Dictionary<string, Func<JObj, Request, object>> commands;
        Dictionary<string, byte[]> images = new Dictionary<string, byte[]>();
        Dictionary<string, string> models = new Dictionary<string, string>(), packed = new Dictionary<string, string>();

        public string StoreDir;
        public JObj Catalog, Users;
        public List<JObj> Products;
        public Dictionary<string, JObj> ProductById = new Dictionary<string, JObj>();
        public Dictionary<string, JObj> CameraSettings = new Dictionary<string, JObj>();
        public Dictionary<string, JObj> Designs = new Dictionary<string, JObj>();
        public Dictionary<string, JObj> Photos = new Dictionary<string, JObj>();
        public Dictionary<string, byte[]> Uploads = new Dictionary<string, byte[]>();
        public List<JObj> Records = new List<JObj>();
        public int Port { get { return http.Port; } }

        public Backend(string dataDir, string storeDir)
        {
            StoreDir = storeDir;
            Func<string, object> load = f => Json.Parse(File.ReadAllText(Path.Combine(dataDir, f), Encoding.UTF8));
            Catalog = (JObj)load("catalog.json");
            Users = (JObj)load("users.json");
            Products = ((List<object>)load("products.json")).Cast<JObj>().ToList();
            JObj rooms = (JObj)load("rooms.json");
            foreach (JObj cs in rooms.Arr("camerasettings")) CameraSettings[cs.Obj("camerset").Obj("_id").Str("$id")] = cs;
            foreach (JObj d in rooms.Arr("designs")) Designs[d.Str("_id")] = d;
            JObj imgs = (JObj)load("images.json");
            foreach (KeyValuePair<string, object> e in imgs) images[e.Key] = Picture((List<object>)e.Value);
            foreach (JObj p in Products)
            {
                ProductById[p.Str("id")] = p;
                List<object> tex = (List<object>)imgs[p.Str("texture")];
                images[Pic(p)] = Bands(160, 160, new[] { "f4f4f4", Json.Text(tex[2]), Json.Text(tex[2]), "f4f4f4" });
            }
            foreach (string f in Directory.GetFiles(Path.Combine(dataDir, "models"), "*.obj")) models[Path.GetFileName(f)] = File.ReadAllText(f);
            if (StoreDir != null) Directory.CreateDirectory(StoreDir);
            commands = new Dictionary<string, Func<JObj, Request, object>>
            {
                { "hickorycommon/productcategory", Category },
                { "hickorycommon/newproductlist", ProductList },
                { "hickorycommon/getWebSkuInfo", SkuInfo },
                { "hickorycommon/getWebSpuInfo", SpuInfo },
                { "hickorycommon/getarobj", SpuInfo },
                { "hickorycommon/getSection", Section },
                { "hickorycommon/getProductDetail", Detail },
                { "hickorycommon/getRelatedGoodsRec", Related },
                { "busercollection/getcustombyUserid", Custom },
                { "bcamerasettingmax/getCameraSettingbyid", CameraSetting },
                { "bcamerasettingmax/addUserPhoto", AddUserPhoto },
                { "bcamerasettingmax/addcamerasettingmax", AddCameraSetting },
                { "NEWsupload/upload", Upload },
                { "bdesignphoto/createDesignPhoto", CreateDesignPhoto },
                { "bslidepage/createSlidePage", CreateSlidePage },
                { "ginkgo/add", Record },
                { "bacount/loginsign", Login },
            };
        }

        public void Listen(int port) { http = new HttpServer(port, Handle); }

        public void Stop() { http.Stop(); }

        static byte[] Picture(List<object> spec)
        {
            return Bands(Convert.ToInt32(spec[0]), Convert.ToInt32(spec[1]), spec.Skip(2).Select(Json.Text).ToArray());
        }

        // A PNG of horizontal colour bands, top to bottom (the engine stand-in's rows run bottom up).
        static byte[] Bands(int w, int h, string[] colours)
        {
            UnityEngine.Texture2D t = new UnityEngine.Texture2D(w, h, UnityEngine.TextureFormat.RGB24, false);
            UnityEngine.Color[] pixels = new UnityEngine.Color[w * h];
            for (int i = 0; i < pixels.Length; i++)
            {
                int rgb = Convert.ToInt32(colours[Math.Min((h - 1 - i / w) * colours.Length / h, colours.Length - 1)].TrimStart('#'), 16);
                pixels[i] = new UnityEngine.Color32((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb, 255);
            }
            t.SetPixels(pixels);
            return t.EncodeToPNG();
        }

        Response Handle(Request req)
        {
            lock (gate)
            {
                string input;
                if (req.Fields.TryGetValue("input", out input)) return Command(req, input);
                string[] seg = req.Path.Split('/');
                int i = Array.IndexOf(seg, "filename");
                string name = i >= 0 && i + 1 < seg.Length ? Uri.UnescapeDataString(seg[i + 1]) : null;
                Response res = name == null ? null : ServeFile(name);
                if (res == null) res = new Response { Status = 404, ContentType = "text/plain", Body = Encoding.UTF8.GetBytes("not found") };
                Console.WriteLine(req.Method + " " + req.Path + " file " + (name ?? "-") + " -> " + res.Status + " (" + res.Body.Length + " bytes)");
                return res;
            }
        }

        Response ServeFile(string name)
        {
            byte[] b;
            if (Uploads.TryGetValue(name, out b) || images.TryGetValue(name, out b))
            {
                string type = b.Length > 3 && b[0] == 0x89 && b[1] == 'P' ? "image/png" : b.Length > 2 && b[0] == 0xFF && b[1] == 0xD8 ? "image/jpeg" : "application/octet-stream";
                return new Response { ContentType = type, Body = b };
            }
            JObj aliases = Catalog.Obj("aliases");
            if (aliases.ContainsKey(name)) name = aliases.Str(name);
            if (!models.ContainsKey(name)) return null;
            string text;
            if (!packed.TryGetValue(name, out text)) packed[name] = text = LZString.CompressToBase64(models[name]);
            return new Response { ContentType = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes(text) };
        }

        Response Command(Request req, string input)
        {
            string cmd = "?", sub = "?", msg = "ok";
            int err = 200;
            object result = null;
            try
            {
                JObj o = Json.Parse(input) as JObj;
                if (o == null) throw new ApiError(400, "input is not a JSON object");
                cmd = o.Str("cmd");
                sub = o.Str("subcmd");
                Func<JObj, Request, object> h;
                if (!commands.TryGetValue(cmd + "/" + sub, out h)) throw new ApiError(404, "unknown command");
                result = h(o.Obj("val") ?? new JObj(), req);
            }
            catch (ApiError e) { err = e.Code; msg = e.Message; }
            catch (FormatException e) { err = 400; msg = "bad input: " + e.Message; }
            catch (Exception e) { err = 500; msg = e.GetType().Name + ": " + e.Message; }
            Console.WriteLine(req.Method + " " + req.Path + " " + cmd + "/" + sub + " -> " + err + (err == 200 ? string.Empty : " " + msg));
            JObj reply = new JObj { { "err", err }, { "errmsg", msg }, { "val", result } };
            return new Response { Body = Encoding.UTF8.GetBytes(Json.Write(reply)) };
        }

        string NewId() { return "6a" + (++counter).ToString("x22"); }

        static JObj Id(string id) { return new JObj { { "$id", id } }; }

        static JObj O(params object[] kv)
        {
            JObj o = new JObj();
            for (int i = 0; i < kv.Length; i += 2) o[(string)kv[i]] = kv[i + 1];
            return o;
        }

        // ---- catalogue ----

        static string Pic(JObj p) { return "pic_" + p.Str("id") + ".png"; }

        JObj Brand(string id) { return Catalog.Obj("brands").Obj(id) ?? new JObj(); }

        List<object> Size(JObj p) { return Catalog.Obj("models").Arr(p.Str("model")); }

        // module key, function key and the names of the item and function that hold a third-level category
        string[] Place(string third)
        {
            foreach (KeyValuePair<string, object> m in Catalog.Obj("functions"))
                foreach (KeyValuePair<string, object> f in (JObj)m.Value)
                {
                    JObj item = ((JObj)f.Value).Obj("items").Obj(third);
                    if (item != null) return new[] { m.Key, f.Key, item.Str("name"), ((JObj)f.Value).Str("name") };
                }
            return new[] { string.Empty, string.Empty, string.Empty, string.Empty };
        }

        JObj ListItem(JObj p)
        {
            List<object> s = Size(p);
            string module = Place(p.Str("third_classify"))[0];
            return O("_id", Id(p.Str("id")), "type", p.Str("type"), "name", p.Str("name"), "ename", p.Str("ename"),
                "third_classify", p.Str("third_classify"), "classify", Catalog.Obj("modules").Obj(module).Str("classify"),
                "brand_id", p.Str("brand_id"), "brand_log", Brand(p.Str("brand_id")).Str("pic"), "anchor", p.Str("anchor"),
                "move_status", p.ContainsKey("move_status") && (bool)p["move_status"], "price", p.Str("price"), "filesrc", Pic(p),
                "info", O("model_data", O("model_size-x", Json.Text(s[0]), "model_size-y", Json.Text(s[1]), "model_size-z", Json.Text(s[2]))));
        }

        JObj Product(string id, string type)
        {
            JObj p;
            if (!ProductById.TryGetValue(id ?? string.Empty, out p) || (type != null && p.Str("type") != type))
                throw new ApiError(404, (type ?? "product") + " " + id + " not found");
            return p;
        }

        JObj Unit(JObj p)
        {
            JObj u = O("obj_file", O("src_file", p.Str("model"), "default_pic", p.Str("texture"), "default_shader", string.Empty));
            if (p.Obj("apply_picture") != null) u["apply_picture"] = Json.Clone(p["apply_picture"]);
            return u;
        }

        JObj SizeObj(JObj p)
        {
            List<object> s = Size(p);
            return O("x", s[0], "y", s[1], "z", s[2]);
        }

        object Category(JObj val, Request req)
        {
            string module = val.Str("module");
            JObj functions = Catalog.Obj("functions").Obj(module);
            if (functions == null) throw new ApiError(404, "module " + module + " not found");
            JObj brands = new JObj(), lifestyles = new JObj(), functionList = new JObj();
            foreach (KeyValuePair<string, object> e in Catalog.Obj("brands"))
            {
                JObj b = (JObj)e.Value;
                if (!b.Arr("modules").Contains(module)) continue;
                brands[e.Key] = O("brand_id", e.Key, "identify", e.Key, "name", b.Str("name"), "cname", b.Str("cname"), "ename", b.Str("ename"),
                    "description", b.Str("description"), "pic", b.Str("pic"), "order", b["order"]);
                JObj ls = new JObj();
                foreach (string k in b.Arr("lifestyles").Select(Json.Text)) ls[k] = Named(k, Catalog.Obj("lifestyles").Obj(k));
                if (ls.Count > 0) lifestyles[e.Key] = ls;
            }
            foreach (KeyValuePair<string, object> e in functions)
            {
                JObj f = Named(e.Key, (JObj)e.Value);
                f["depth"] = "2";
                foreach (KeyValuePair<string, object> i in f.Obj("items")) ((JObj)i.Value)["depth"] = "3";
                functionList[e.Key] = f;
            }
            return O("brandList", brands, "lifestyleList", lifestyles, "functionList", functionList);
        }

        // a function or lifestyle entry as the catalogue sends it: identify equals the key, children likewise
        static JObj Named(string key, JObj src)
        {
            JObj o = O("identify", key, "name", src.Str("name"), "ename", src.Str("ename"), "description", string.Empty, "pic", string.Empty, "order", src["order"]);
            if (src.Obj("items") != null)
            {
                JObj items = new JObj();
                foreach (KeyValuePair<string, object> e in src.Obj("items")) items[e.Key] = Named(e.Key, (JObj)e.Value);
                o["items"] = items;
            }
            return o;
        }

        bool LifestyleMatch(JObj p, string want)
        {
            JObj all = Catalog.Obj("lifestyles");
            foreach (string k in p.Arr("lifestyles").Select(Json.Text))
            {
                if (k == want || (all.Obj(k) != null && all.Obj(k).Str("name") == want)) return true;
                foreach (KeyValuePair<string, object> g in all)
                {
                    JObj child = ((JObj)g.Value).Obj("items") == null ? null : ((JObj)g.Value).Obj("items").Obj(k);
                    if (child != null && (child.Str("name") == want || g.Key == want || ((JObj)g.Value).Str("name") == want)) return true;
                }
            }
            return false;
        }

        object ProductList(JObj val, Request req)
        {
            string module = val.Str("module"), brand = val.Str("brand"), category = val.Str("category"), lifestyle = val.Str("lifestyle"), search = val.Str("search");
            List<string> brands = val.Arr("brands") == null ? null : val.Arr("brands").Select(Json.Text).ToList();
            int page = Math.Max(0, val.Int("page", 0)), limit = Math.Max(1, val.Int("limit", 15));
            List<JObj> hits = Products.Where(p =>
            {
                string[] place = Place(p.Str("third_classify"));
                JObj b = Brand(p.Str("brand_id"));
                if (module != string.Empty && module != place[0] && Catalog.Obj("modules").Obj(place[0]).Str("name") != module) return false;
                if (brand != string.Empty ? p.Str("brand_id") != brand : brands != null && brands.Count > 0 && !brands.Contains(p.Str("brand_id"))) return false;
                if (category != string.Empty && !new[] { p.Str("third_classify"), place[1], place[2], place[3] }.Contains(category)) return false;
                if (lifestyle != string.Empty && !LifestyleMatch(p, lifestyle)) return false;
                if (search != string.Empty && !new[] { p.Str("name"), p.Str("ename"), b.Str("name"), b.Str("ename") }
                    .Any(t => t.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)) return false;
                return true;
            }).ToList();
            List<object> list = hits.Skip(page * limit).Take(limit).Select(p => (object)ListItem(p)).ToList();
            return O("page", page, "limit", limit, "count", hits.Count, "pagetotal", (hits.Count + limit - 1) / limit, "list", list);
        }

        object SkuInfo(JObj val, Request req)
        {
            JObj p = Product(val.Str("sku_id"), "sku");
            return O("_id", Id(p.Str("id")), "name", p.Str("name"), "obj_files", O("0", Unit(p)), "size", SizeObj(p));
        }

        object SpuInfo(JObj val, Request req)
        {
            JObj p = Product(val.ContainsKey("spu_id") ? val.Str("spu_id") : val.Str("id"), "spu");
            object order = val.Obj("order") ?? Json.Clone(p.Obj("order") ?? new JObj());
            return O("_id", Id(p.Str("id")), "name", p.Str("name"), "platforms", O("android", O("units", O("0", Unit(p)))), "size", SizeObj(p), "order", order);
        }

        object Section(JObj val, Request req)
        {
            JObj p = Product(val.Str("id"), null);
            List<object> items = new List<object> { O("identify", "sku_info", "data", O("name", p.Str("name"), "price", p.Str("price"))) };
            if (p.Str("spu_id") != string.Empty)
                items.Add(O("identify", "sku_base", "data", O("spu_id", Id(p.Str("spu_id")), "order", Json.Clone(p.Obj("order") ?? new JObj()))));
            return O("sectionitem", items);
        }

        object Detail(JObj val, Request req)
        {
            JObj p = Product(val.Str("detailId"), null);
            List<object> s = Size(p);
            return O("name", p.Str("name"), "price", p.Str("price"), "platform_number", "HK" + p.Str("id").Substring(16).ToUpperInvariant(),
                "size-x", Json.Text(s[0]), "size-y", Json.Text(s[1]), "size-z", Json.Text(s[2]), "purchasing_cycle", "15",
                "filesrc", Pic(p), "logo", Brand(p.Str("brand_id")).Str("pic"));
        }

        object Related(JObj val, Request req)
        {
            string id = val.Str("id"), third = val.Str("third_classify");
            JObj self;
            if (third == string.Empty && ProductById.TryGetValue(id, out self)) third = self.Str("third_classify");
            string function = Place(third)[1];
            List<JObj> hits = Products.Where(p => p.Str("id") != id && p.Str("third_classify") == third)
                .Concat(Products.Where(p => p.Str("id") != id && p.Str("third_classify") != third && function != string.Empty && Place(p.Str("third_classify"))[1] == function)).ToList();
            int page = Math.Max(1, val.Int("is_first", 1));
            List<object> list = hits.Skip((page - 1) * RelatedPageSize).Take(RelatedPageSize).Select(p => (object)ListItem(p)).ToList();
            return O("page", page, "pagetotal", Math.Max(1, (hits.Count + RelatedPageSize - 1) / RelatedPageSize), "list", list);
        }

        object Custom(JObj val, Request req)
        {
            List<object> mine = Users.Obj("custom").Arr(val.Str("user_id")) ?? new List<object>();
            int page = Math.Max(0, val.Int("page", 0)), limit = Math.Max(1, val.Int("limit", 15));
            List<object> list = mine.Skip(page * limit).Take(limit).Select(o =>
            {
                JObj c = (JObj)o, p = Product(c.Str("sku_id"), "sku");
                return (object)O("sku_id", Id(p.Str("id")), "c_brand", p.Str("brand_id"), "name", c.ContainsKey("name") ? c.Str("name") : p.Str("name"), "picsrc", Pic(p));
            }).ToList();
            return O("page", page, "limit", limit, "count", mine.Count, "page_num", (mine.Count + limit - 1) / limit, "list", list);
        }

        // ---- rooms: camera settings, designs (slide pages and design photos), photos ----

        object CameraSetting(JObj val, Request req)
        {
            string id = val.Str("id");
            JObj design;
            Designs.TryGetValue(id, out design);
            JObj cs;
            if (!CameraSettings.TryGetValue(design != null ? design.Str("camersetting_id") : id, out cs))
                throw new ApiError(404, design == null ? "slide page " + id + " not found" : "camera setting of " + id + " not found");
            JObj res = (JObj)Json.Clone(cs), camerset = res.Obj("camerset"), list = new JObj();
            camerset["options"] = string.Empty;
            if (design != null)
            {
                JObj options = (JObj)Json.Clone(design.Obj("options") ?? new JObj());
                HashSet<string> seen = new HashSet<string>();
                foreach (JObj group in options.Values.OfType<JObj>())
                    foreach (JObj item in group.Values.OfType<JObj>())
                    {
                        if (item.ContainsKey("bomorder") && !(item["bomorder"] is JObj)) item.Remove("bomorder");
                        JObj p;
                        if (!ProductById.TryGetValue(item.Str("id"), out p) || !seen.Add(p.Str("id"))) continue;
                        string[] place = Place(p.Str("third_classify"));
                        list[list.Count.ToString()] = O("id", p.Str("id"), "pic", Pic(p), "anchor", p.Str("anchor"), "product", p.Str("third_classify"),
                            "classify", Catalog.Obj("modules").Obj(place[0]).Str("classify"), "category", place[2]);
                    }
                if (options.Values.OfType<JObj>().Any(g => g.Count > 0)) camerset["options"] = options;
                JObj houseOption = res.Obj("house_option");
                foreach (KeyValuePair<string, object> e in design.Obj("house_option") ?? new JObj())
                {
                    string v = Json.Text(e.Value);
                    if (e.Key == "camera" && camerset.Obj("camera_setting").ContainsKey(v)) camerset["default_camera"] = v;
                    else if (houseOption != null && houseOption.Obj(e.Key) != null && houseOption.Obj(e.Key).Obj("sub_max_file").ContainsKey(v))
                        houseOption.Obj(e.Key)["default_selected"] = v;
                }
                foreach (string k in new[] { "floorTexture", "light_direction" })
                    if (design.Str(k) != string.Empty) camerset[k] = design.Str(k);
                camerset["name"] = design.Str("name");
                res["slide_page_id"] = id;
            }
            res["list"] = list;
            return res;
        }

        object Upload(JObj val, Request req)
        {
            byte[] data;
            if (!req.Files.TryGetValue("uploadfile", out data) || data.Length == 0) throw new ApiError(400, "no uploadfile");
            string trueName = val.Str("trueName"), ext = Path.GetExtension(trueName);
            string name = (val.Str("filename") == string.Empty ? "upload" : val.Str("filename")) + "_" + (++counter) + (ext == string.Empty ? ".JPG" : ext);
            Uploads[name] = data;
            if (StoreDir != null) System.IO.File.WriteAllBytes(Path.Combine(StoreDir, name), data);
            return O("filename", name, "trueName", trueName, "moduleid", val.Str("moduleid"), "size", data.Length);
        }

        object AddUserPhoto(JObj val, Request req)
        {
            string file = val.Str("filename");
            if (!Uploads.ContainsKey(file) && !images.ContainsKey(file)) throw new ApiError(404, "file " + file + " not found");
            string id = NewId();
            Photos[id] = O("_id", id, "filename", file, "user_id", val.Str("user_id"), "cameraset_type", val.Str("cameraset_type"));
            return O("id", Id(id), "filename", file, "user_id", val.Str("user_id"), "cameraset_type", val.Str("cameraset_type"));
        }

        object AddCameraSetting(JObj val, Request req)
        {
            if (!Photos.ContainsKey(val.Str("user_photo"))) throw new ApiError(404, "user photo " + val.Str("user_photo") + " not found");
            JObj cam = val.Obj("camera") ?? new JObj(), per = val.Obj("perspective") ?? new JObj();
            string id = NewId();
            JObj camera = O("position", Json.Clone(cam.Obj("position") ?? O("x", "0", "y", "0", "z", "0")), "rotation", Json.Clone(cam.Obj("rotation") ?? O("x", "90", "y", "0", "z", "0")),
                "fov", cam.Str("fov"), "near_clip", cam.Str("near"), "far_clip", cam.Str("far"));
            CameraSettings[id] = O(
                "camerset", O("_id", Id(id), "name", string.Empty, "user_id", val.Str("user_id"), "cameraset_type", val.Str("cameraset_type"),
                    "default_camera", "1", "width", val["width"], "height", val["height"], "user_photo", val.Str("user_photo"),
                    "camera_setting", O("1", camera), "options", string.Empty),
                "arlayout", O("filesrc", val.Str("filename"), "perspective", O("bottom", per.Str("bottom"), "top", per.Str("top"),
                    "proportion", per.Str("proportion") == string.Empty ? "1" : per.Str("proportion"), "point", Json.Clone(per.Obj("point") ?? new JObj()),
                    "position", Json.Clone(per["position"]), "rotation", Json.Clone(per["rotation"]))),
                "house_option", new JObj());
            return O("$id", id);
        }

        // a design arriving as a design photo or a slide page is kept in one form, which getCameraSettingbyid reads back
        JObj Keep(string id, string csid, JObj fields)
        {
            if (!CameraSettings.ContainsKey(csid)) throw new ApiError(404, "camera setting " + csid + " not found");
            if (id != string.Empty && !Designs.ContainsKey(id)) throw new ApiError(404, "design " + id + " not found");
            if (id == string.Empty) id = NewId();
            fields["_id"] = id;
            fields["camersetting_id"] = csid;
            Designs[id] = fields;
            return fields;
        }

        object CreateDesignPhoto(JObj val, Request req)
        {
            JObj data = val.Obj("data") ?? new JObj();
            JObj d = Keep(val.Str("design_photo_id"), data.Str("camersetting_id"), O("user_id", data.Str("user_id"), "name", data.Str("name"),
                "application", data.Str("application"), "type", data.Str("type"), "house_option", Json.Clone(data.Obj("house_option") ?? new JObj()),
                "options", O("1", Json.Clone(data.Obj("select") ?? new JObj())), "floorTexture", data.Str("floorTexture"),
                "light_direction", data.Str("light_direction"), "pagesetting", Json.Clone(data["pagesetting"]), "entry_type", data.Str("entry_type")));
            return O("design_photo_id", d.Str("_id"));
        }

        object CreateSlidePage(JObj val, Request req)
        {
            JObj data = val.Obj("data") ?? new JObj();
            List<object> items = data.Arr("itemlist") ?? new List<object>();
            JObj first = items.Count > 0 ? ((JObj)items[0]).Obj("data") : null;
            JObj d = Keep(val.Str("slide_page_id"), first == null ? string.Empty : first.Str("camersetting_id"), O("user_id", data.Str("user_id"),
                "name", data.Str("name"), "type", val.Str("type"), "house_option", Json.Clone(data.Obj("house_option") ?? new JObj()),
                "options", Json.Clone(data.Obj("options") ?? new JObj()), "house_page", Json.Clone(data["house_page"]),
                "itemlist", Json.Clone(items), "pagesetting", Json.Clone(data["pagesetting"]), "entry_type", data.Str("entry_type")));
            return O("_id", d.Str("_id"));
        }

        // ---- records and sign-in ----

        object Record(JObj val, Request req)
        {
            if (val.Str("key") != Users.Str("recordkey")) throw new ApiError(403, "bad record key");
            List<object> items = val.Arr("items") ?? new List<object>();
            foreach (JObj i in items.OfType<JObj>())
            {
                i["brand"] = val.Str("brand");
                Records.Add(i);
            }
            return O("count", items.Count);
        }

        object Login(JObj val, Request req)
        {
            JObj u = Users.Arr("users").Cast<JObj>().FirstOrDefault(x => x.Str("username") == val.Str("username") && x.Str("password") == val.Str("password"));
            if (u == null) throw new ApiError(401, "wrong user name or password");
            return O("uid", u.Str("uid"), "token", u.Str("token"), "username", u.Str("username"));
        }
    }
}
