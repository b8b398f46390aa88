/*
 * Runs the room-creation panel: a name input, a random-name button, create and cancel buttons, and
 * an error label. Init subscribes to CreatRoomGetRoomData events. Start binds the buttons and
 * starts LoadWWW, which fills the random-name text and the sensitive-word list. Create checks the
 * input for emptiness, a 10-character limit and any listed word before asking SingnaleManager to
 * create the room; when the room-data event arrives, GetRoomData closes the panel. RandomRoomName
 * reads the name text and Create reads the word list, so both depend on LoadWWW having run.
 */
using FairyGUI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace AvatarProject
{
    [SceneHandler(SceneData.ESceneName.CreatRoomScence, "HomePackage", "CreatRoomComponent", SceneData.SceneMode.DontUseCommoneScene)]
    public class CreatRoomScene : BaseScene
    {
        GList list;
        GTextInput input;
        /// <summary>
        /// Newline-separated room names loaded from Resources by LoadWWW.
        /// </summary>
        string names;

        /// <summary>
        /// Sensitive words, one per line of the StreamingAssets file.
        /// </summary>
        string[] SentiWords;
        public List<RoomName> roomname;
        public override void Init()
        {
            base.Init();
            EventManager.instance.AddListener<CreatRoomGetRoomData>(GetRoomData);
        }
        public override void Start(SceneParam param)
        {
            base.Start(param);
            list = CurrentCom.GetChild("BulletScreenList").asList;
            // Every item index gets the same component URL from Provider.
            list.itemProvider = Provider;
            list.itemRenderer = Renderer;

            CurrentCom.GetChild("creat").onClick.Set(Create);
            input = CurrentCom.GetChild("inputText").asTextInput;

            CurrentCom.GetChild("cancel").onClick.Set(Cancel);

            CurrentCom.GetChild("RandomBtn").onClick.Set(RandomRoomName);
            roomname = new List<RoomName>();

            Coroutines.Run(LoadWWW());

        }
        public override void Open(SceneParam sceneParam = null)
        {
            base.Open(sceneParam);

            CurrentCom.GetChild("erreoText").text = "";

        }

        string Provider(int index)
        {

            return "//HomePackage/Bullet";
        }
        public void Renderer(int index, GObject obj)
        {

        }

        public void RandomRoomName()
        {

            string[] roomName;
            string a = names;
            // Text "A\nB\nC" gives three entries, and Range(0, 3) on ints returns 0, 1 or 2, so j
            // is always a valid index.
            roomName = a.Split('\n');
            int j = UnityEngine.Random.Range(0, roomName.Length);
            input.text = "";
            input.text = roomName[j];

        }

        public void Create()
        {
            CurrentCom.GetChild("erreoText").text = "";
            // An empty name writes the error into the label and sends nothing.
            if (input.text == "")
            {
                CurrentCom.GetChild("erreoText").visible = (true);
                CurrentCom.GetChild("erreoText").text = ("房间名称不能为空");


            }
            else
            {
                DebugHelper.Log("input.text len: " + input.text.Length, System.Array.Empty<object>());
                // Names over 10 characters show a tip and return before the word check; the error
                // label is left as it is.
                if (input.text.Length > 10)
                {
                    Tips.Ins.Show("字符过长（最多不可以超过10个字符）");
                    return;
                }
                //敏感词提示
                for (int i = 0; i < SentiWords.Length; i++)
                {
                    // Trim removes a trailing '\r' left by Windows line endings as well as spaces;
                    // empty words are skipped because Contains("") is true for any text.
                    string word = SentiWords[i].Trim();
                    if (word.Length > 0 && input.text.Contains(word))
                    {

                        CurrentCom.GetChild("erreoText").text = ("派对名称不可使用敏感词汇，请修改～");
                        CurrentCom.GetChild("erreoText").visible = (true);
                        return;
                    }

                }

                // Only a name that passed every check reaches the create request.
                CurrentCom.GetChild("erreoText").visible = false;

                AvatarManager.Manager<SingnaleManager>().CreatRoom(input.text);
                DebugHelper.Log("创建房间完毕", System.Array.Empty<object>());


            }

        }
        public void RoomData(string data)
        {
            JsonData jsonObj = JsonMapper.ToObject(data);
   
        }
        public void Cancel()
        {
            input.text = "";
            CurrentCom.GetChild("erreoText").text = "";
            CurrentCom.GetChild("erreoText").visible = (false);
            // Clears the input and the error so the panel opens blank next time, then closes it.
            AvatarManager.Manager<SceneManager>().CloseCurPanel(null);
        }

        public void GetRoomData(CreatRoomGetRoomData context)
        {
            // Serializes the event and parses it back to read its "data" member for the log; the
            // panel closes after that.
            DebugHelper.Log( JsonMapper.ToObject(JsonMapper.ToJson(context))["data"] + ">????????????", System.Array.Empty<object>());
            AvatarManager.Manager<SceneManager>().CloseCurPanel(null);
        }

        IEnumerator LoadWWW()
        {

            names = Resources.Load<TextAsset>("随机房间名").text;

            // Loads the word file with WWW because files under StreamingAssets are read by URL on
            // some platforms; the coroutine resumes once the download ends.
            WWW www = new WWW(Application.streamingAssetsPath + "/SensitiveWords1.txt");
            yield return www;
            if (!www.Equals("") && !www.Equals(null))
            {
                SentiWords = www.text.Split('\n');
            }
        }

        public void AddPrefab()
        {
            string[] RoomNames = { "一起聊聊妇联4", "菜徐坤发律师函了！", "Yo Yo大碗宽面", "忍者的时代即将结束", "红点好还是全息好", "恭喜IG！", "单身就是犯罪", "我?艺术家罢了", "啊亮，看我这波吊不吊" };
            int j = UnityEngine.Random.Range(0, RoomNames.Length);
     
            RoomName name = new RoomName();
            name.Name = RoomNames[j];
            roomname.Add(name);

            // Setting numItems makes the list render one item per entry in roomname.
            list.numItems = roomname.Count;

        }
    }
    /// <summary>
    /// Single-name holder stored in roomname.
    /// </summary>
    public class RoomName
    {
        public string Name;
    }
}
