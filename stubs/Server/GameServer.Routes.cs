// Stand-in for the game's server: the endpoints the code calls, with the fields the code reads. Profiles, dress,
// face, poses, follows, coins and uploads are kept in memory and given back on later reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace ServerStandIn
{
    public partial class GameServer
    {
        /// <summary>Profile fields; every other saved key is a part of the user's material (dress and textures).</summary>
        static readonly HashSet<string> ProfileKeys = new HashSet<string> { "name", "gender", "birth", "desc", "province", "city", "sign", "icon", "face", "dress", "pose", "tex", "figure", "bgColor", "portrait", "faceData" };

        readonly Dictionary<string, JsonData> users = new Dictionary<string, JsonData>();
        readonly Dictionary<string, HashSet<string>> follows = new Dictionary<string, HashSet<string>>();
        readonly Dictionary<string, int> deposits = new Dictionary<string, int>();
        /// <summary>Material keys each user has won (blind-box prizes), shown as owned in later lists.</summary>
        readonly Dictionary<string, HashSet<string>> owned = new Dictionary<string, HashSet<string>>();
        readonly List<JsonData> addedMaterials = new List<JsonData>();
        readonly Random random = new Random();

        void RegisterRoutes()
        {
            foreach (JsonData u in Catalog["users"]) users[(string)u["uid"]] = u;

            // resource version: the CDN root (DownloadManager appends NewAssetBundle/Android/) and its version
            Route("/sys/unity/res", r => Ok(new Dictionary<string, object> { ["url"] = Url + "/files/", ["ver"] = (string)Catalog["resVersion"] }));
            Route("/sys/def/avatar", r => Ok(Catalog["defaultAvatars"][r.Form.TryGetValue("gender", out var g) && g == "0" ? "0" : "1"].ToJson()));

            Route("/user/profile/detail", r =>
            {
                var uid = r.Form.TryGetValue("uid", out var asked) && asked != "" ? asked : r.Uid;
                return uid != r.Uid && !users.ContainsKey(uid) ? Fail(500, "用户不存在") : Ok(Profile(uid, r.Uid));
            });
            Route("/user/profile/edit", r => Save(r));
            Route("/user/name/check", r => users.Values.Any(u => (string)u["uid"] != r.Uid && u.Keys.Contains("name") && (string)u["name"] == (r.Form.TryGetValue("name", out var n) ? n : null)) ? Fail(500, "用户名已存在") : Ok());
            Route("/user/avatar/save", r => Save(r));
            Route("/user/dress/edit", r => Save(r));
            Route("/user/pose/edit", r => Save(r));
            Route("/user/batch/random", r =>
            {
                int count = r.Form.TryGetValue("count", out var c) ? int.Parse(c) : 1;
                return Ok(users.Keys.Where(u => u != r.Uid).OrderBy(_ => random.Next()).Take(count)
                    .Select(u => new Dictionary<string, object> { ["uid"] = int.Parse(u), ["name"] = (string)users[u]["name"] }).ToList());
            });

            Route("/relation/follow", r => Follow(r, true));
            Route("/relation/unFollow", r => Follow(r, false));

            Route("/material/list/v1", r => MaterialList(r));
            Route("/material/check/new", r => Ok(new List<string>()));
            Route("/material/bg/add", r => AddMaterial(r, "BG"));
            Route("/material/music/add", r => AddMaterial(r, "MUSIC"));

            Route("/urge/account", r => Ok(new Dictionary<string, object> { ["deposit"] = Deposit(r.Uid) }));
            Route("/urge/lottery/list", r => Ok(Lotteries().Select(l => Without(l, "awards")).ToList()));
            Route("/urge/lottery/awardList", r => Ok(Lottery(r)?["awards"].Cast<JsonData>().Select(a => Owned(a, r.Uid)).ToList() ?? new List<JsonData>()));
            Route("/urge/lottery/draw", r => Draw(r));

            // the sticker service (SMManager, SDKConfig.SMUrl): hot list and keyword search over catalog.json's stickers
            Route("/v1/hot", r => Stickers(r, s => true));
            Route("/v1/search", r => Stickers(r, s => r.Form.TryGetValue("keyword", out var word) && s["tags"].Cast<JsonData>().Any(t => ((string)t).IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)));

            // object-store upload credentials (OssManager.InitUnityPati): fresh for each ask, valid for an hour
            Route("/oss/sts", r => new Dictionary<string, object>
            {
                ["StstusCode"] = "200", ["AccessKeyId"] = "STS." + Guid.NewGuid().ToString("N").Substring(0, 16),
                ["AccessKeySecret"] = Guid.NewGuid().ToString("N"), ["SecurityToken"] = Guid.NewGuid().ToString("N"),
                ["Expiration"] = DateTime.UtcNow.AddHours(1).ToString("yyyy-MM-ddTHH:mm:ssZ")
            });

            // voice-room tokens (VoiceManager.JoinChannel, roomId in the query): fresh for each ask
            Route("/room/getThirdToken", r => r.Form.TryGetValue("roomId", out var room) && room != "" ? Ok(new Dictionary<string, object>
            {
                ["agoraRtcToken"] = "rtc-" + room + "-" + r.Uid + "-" + Guid.NewGuid().ToString("N"),
                ["rcImToken"] = "im-" + r.Uid + "-" + Guid.NewGuid().ToString("N")
            }) : Fail(400, "参数无效"));

            // notices (DynamicMessgeScene): the user's notices newest first, 'limit' a page; loadType 1 = older than
            // startId (none: from the newest), 2 = newer than startId; read status set by /notice/update/status is kept
            Route("/notice/list", r => Notices(r));
            Route("/notice/update/status", r => NoticeStatus(r));
        }

        object Notices(ServerRequest r)
        {
            int limit = r.Form.TryGetValue("limit", out var l) && int.TryParse(l, out var n) && n > 0 ? n : 10;
            bool newer = r.Form.TryGetValue("loadType", out var t) && t == "2";
            int start = 0;
            bool paged = r.Form.TryGetValue("startId", out var s) && int.TryParse(s, out start);
            var mine = Catalog["notices"].Cast<JsonData>().Where(x => (string)x["to"] == r.Uid).OrderByDescending(x => (int)x["id"]);
            var page = (paged ? mine.Where(x => newer ? (int)x["id"] > start : (int)x["id"] < start) : mine).ToList();
            var answer = Ok(page.Take(limit).Select(x =>
            {
                var u = User((string)x["sender"]);
                var notice = JsonMapper.ToObject(Text(x));
                notice.Remove("to");
                notice["sender"] = ToData(new Dictionary<string, object>
                {
                    ["uid"] = int.Parse((string)u["uid"]), ["name"] = u["name"], ["icon"] = u["icon"], ["gender"] = u["gender"], ["birth"] = u["birth"],
                    ["province"] = u["province"], ["city"] = u["city"], ["sign"] = u["sign"], ["bgColor"] = u["bgColor"]
                });
                if ((string)x["moment"]["image"] != "") notice["moment"]["image"] = Url + "/files/" + (string)x["moment"]["image"];
                return notice;
            }).ToList());
            answer["more"] = page.Count > limit;
            return answer;
        }

        /// <summary>Sets 'status' on each of the user's notices named by the repeated 'ids' form field.</summary>
        object NoticeStatus(ServerRequest r)
        {
            if (!r.Form.TryGetValue("status", out var st) || !int.TryParse(st, out var status)) return Fail(400, "参数无效");
            var ids = System.Text.Encoding.UTF8.GetString(r.Body ?? new byte[0]).Split('&').Select(p => p.Split('=', 2))
                .Where(kv => kv.Length == 2 && kv[0] == "ids").Select(kv => kv[1]).ToHashSet();
            if (r.Form.TryGetValue("ids", out var last)) ids.Add(last);
            foreach (JsonData x in Catalog["notices"])
                if ((string)x["to"] == r.Uid && ids.Contains(((int)x["id"]).ToString())) x["status"] = status;
            return Ok();
        }

        /// <summary>A page (offset, limit) of the matching stickers, in the sticker service's own answer shape.</summary>
        object Stickers(ServerRequest r, Func<JsonData, bool> match)
        {
            int offset = r.Form.TryGetValue("offset", out var o) && int.TryParse(o, out var oi) ? oi : 0;
            int limit = r.Form.TryGetValue("limit", out var l) && int.TryParse(l, out var li) ? li : 20;
            var all = Catalog["stickers"].Cast<JsonData>().Where(match).ToList();
            var page = all.Skip(offset).Take(limit).Select(s => new Dictionary<string, object>
            {
                ["id"] = (string)s["id"],
                ["thumb"] = new Dictionary<string, object> { ["gif"] = (string)s["gif"], ["webp"] = "" },
                ["origin"] = new Dictionary<string, object> { ["gif"] = (string)s["gif"], ["webp"] = "" }
            }).ToList();
            return new Dictionary<string, object>
            {
                ["meta"] = new Dictionary<string, object> { ["status"] = 200, ["msg"] = "ok" },
                ["pagination"] = new Dictionary<string, object> { ["totalCount"] = all.Count, ["totalPage"] = limit > 0 ? (all.Count + limit - 1) / limit : 0, ["count"] = page.Count, ["offset"] = offset },
                ["data"] = page
            };
        }

        public static Dictionary<string, object> Fail(int code, string message) => new Dictionary<string, object> { ["code"] = code, ["message"] = message };

        JsonData User(string uid)
        {
            if (!users.TryGetValue(uid, out var u))
            {
                u = JsonMapper.ToObject("{\"uid\":\"" + uid + "\",\"name\":\"\",\"gender\":1,\"birth\":0,\"province\":\"\",\"city\":\"\",\"desc\":\"\",\"sign\":\"\",\"icon\":\"\",\"face\":\"\",\"dress\":\"\",\"pose\":\"\",\"tex\":\"\",\"figure\":\"\",\"bgColor\":\"\",\"initState\":0,\"material\":{\"uid\":" + (int.TryParse(uid, out var n) ? n : 0) + "}}");
                users[uid] = u;
            }
            return u;
        }

        JsonData Profile(string uid, string viewer)
        {
            var profile = JsonMapper.ToObject(Text(User(uid)));
            profile["followed"] = follows.TryGetValue(viewer, out var f) && f.Contains(uid);
            profile["fansCount"] = follows.Count(kv => kv.Value.Contains(uid));
            profile["focusCount"] = follows.TryGetValue(uid, out var mine) ? mine.Count : 0;
            return profile;
        }

        /// <summary>
        /// Keeps each posted field: profile fields on the user, the rest on its material. Priced catalogue items the
        /// saved look wears that the user neither owns nor already wears are bought with its coins (too few coins: code 400202,
        /// nothing kept); a number field that is not a number is refused.
        /// </summary>
        object Save(ServerRequest r)
        {
            var user = User(r.Uid);
            foreach (var key in new[] { "gender", "birth" })
                if (r.Form.TryGetValue(key, out var number) && !int.TryParse(number, out _)) return Fail(400, "参数无效");
            var worn = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var kv in r.Form)
            {
                // a field's value, or the strings of a JSON look (dress), each also without a "_000"-like suffix
                foreach (var value in kv.Value.TrimStart().StartsWith("{") ? System.Text.RegularExpressions.Regex.Matches(kv.Value, "\"([^\"]*)\"").Select(m => m.Groups[1].Value) : new[] { kv.Value })
                {
                    worn.Add(value);
                    if (value.Contains('_')) worn.Add(value.Substring(0, value.IndexOf('_')));
                }
            }
            if (!owned.TryGetValue(r.Uid, out var mine)) owned[r.Uid] = mine = new HashSet<string>();
            // what the user already wears (its starting look included) is paid for
            var current = user.ToJson();
            foreach (var m in Materials(r.Uid)) if (current.Contains("\"" + (string)m["key"])) mine.Add((string)m["key"]);
            var toBuy = Materials(r.Uid).Where(m => (int)m["price"] > 0 && !IsTrue(m["has"]) && !mine.Contains((string)m["key"]) && worn.Contains((string)m["key"])).ToList();
            int cost = toBuy.Sum(m => (int)m["price"]);
            if (cost > 0)
            {
                if (Deposit(r.Uid) < cost) return Fail(400202, "金币不足");
                deposits[r.Uid] -= cost;
                foreach (var m in toBuy) mine.Add((string)m["key"]);
            }
            foreach (var kv in r.Form)
            {
                if (kv.Key == "uid" || kv.Key == "token") continue;
                // the face file's address is posted as faceData and read back as the profile's face
                if (ProfileKeys.Contains(kv.Key)) user[kv.Key == "faceData" ? "face" : kv.Key] = kv.Key == "gender" || kv.Key == "birth" ? (JsonData)int.Parse(kv.Value) : kv.Value;
                else user["material"][kv.Key] = kv.Value;
            }
            return Ok(Profile(r.Uid, r.Uid));
        }

        static bool IsTrue(JsonData value) => value.IsBoolean ? (bool)value : value.IsInt && (int)value != 0;

        object Follow(ServerRequest r, bool follow)
        {
            var target = r.Form.TryGetValue("fUid", out var t) ? t : "";
            if (target == r.Uid) return Fail(700, "用户不能关注自己");
            if (!follows.TryGetValue(r.Uid, out var set)) follows[r.Uid] = set = new HashSet<string>();
            if (follow) set.Add(target); else set.Remove(target);
            return Ok();
        }

        IEnumerable<JsonData> Materials(string uid) => Catalog["materials"].Cast<JsonData>().Concat(addedMaterials.Where(m => (string)m["uid"] == uid));

        object MaterialList(ServerRequest r)
        {
            string type = r.Form.TryGetValue("type", out var t) ? t : "";
            int page = r.Form.TryGetValue("page", out var p) ? int.Parse(p) : 1;
            int limit = r.Form.TryGetValue("limit", out var l) ? int.Parse(l) : 20;
            var all = Materials(r.Uid).Where(m => type == "" || string.Equals((string)m["type"], type, StringComparison.OrdinalIgnoreCase)).ToList();
            var answer = Ok(all.Skip((page - 1) * limit).Take(limit).Select(m => Owned(m, r.Uid)).ToList());
            answer["more"] = all.Count > page * limit;
            return answer;
        }

        /// <summary>
        /// A user's own background or music (the uploaded file's address in "value" or "url"), listed with the
        /// catalogue's for that user; the answer's data is the new material's id.
        /// </summary>
        object AddMaterial(ServerRequest r, string type)
        {
            var m = new JsonData();
            m["id"] = 1000 + addedMaterials.Count;
            m["type"] = type;
            m["value"] = r.Form.TryGetValue("value", out var v) ? v : (r.Form.TryGetValue("url", out var url) ? url : "");
            m["key"] = m["value"];
            m["name"] = r.Form.TryGetValue("name", out var n) ? n : "";
            m["icon"] = m["value"];
            m["level"] = 1; m["order"] = 0; m["price"] = 0; m["def"] = 0; m["has"] = true; m["obtainType"] = 2;
            m["status"] = 1; m["dataType"] = 0; m["style"] = 0;
            m["uid"] = r.Uid;
            addedMaterials.Add(m);
            return Ok((int)m["id"]);
        }

        int Deposit(string uid)
        {
            if (!deposits.TryGetValue(uid, out var d)) deposits[uid] = d = (int)Catalog["deposit"];
            return d;
        }

        IEnumerable<JsonData> Lotteries() => Catalog["lotteries"].Cast<JsonData>();

        JsonData Lottery(ServerRequest r) => Lotteries().FirstOrDefault(l => r.Form.TryGetValue("lotteryId", out var id) && ((int)l["id"]).ToString() == id);

        /// <summary>A copy of a catalogue material or prize with "has" set for this user (catalogue value or won).</summary>
        JsonData Owned(JsonData item, string uid)
        {
            var copy = Without(item, null);
            string key = item.Keys.Contains("res") ? (string)item["res"] : (string)item["key"];
            if (owned.TryGetValue(uid, out var won) && won.Contains(key))
                copy["has"] = copy["has"].IsBoolean ? new JsonData(true) : new JsonData(1);
            return copy;
        }

        static JsonData Without(JsonData item, string key)
        {
            var copy = new JsonData();
            foreach (var k in item.Keys) if (k != key) copy[k] = item[k];
            return copy;
        }

        /// <summary>Draws one of the box's prizes for its cost in coins; too few coins is code 400202.</summary>
        object Draw(ServerRequest r)
        {
            var box = Lottery(r);
            if (box == null) return Fail(400, "参数无效");
            int cost = (int)box["cost"];
            if (Deposit(r.Uid) < cost) return Fail(400202, "金币不足");
            deposits[r.Uid] -= cost;
            var awards = box["awards"];
            var prize = awards[random.Next(awards.Count)];
            if ((string)prize["type"] == "MATERIAL")
            {
                if (!owned.TryGetValue(r.Uid, out var won)) owned[r.Uid] = won = new HashSet<string>();
                won.Add((string)prize["res"]);
            }
            return Ok(Owned(prize, r.Uid));
        }
    }
}
