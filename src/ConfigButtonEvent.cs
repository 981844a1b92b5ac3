/*
 * Runs a settings screen with three toggle tabs (floor, curtain, wall), each of which shows its
 * own panel. The first time a tab's method runs, it fills that panel with option buttons built
 * from DataManager.LoadSign and fetches their icons in coroutines. When an option reports a choice
 * through its action event, the background sprite changes and a notice fades in, holds and fades
 * out. Return hides all three tabs and shows the menu panel again. Each time the component is
 * enabled, two rect transforms slide into place.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class ConfigButtonEvent : MonoBehaviour
{
    public Toggle button_Floor;        //地板按钮
    public Toggle button_Window;    //窗帘按钮
    public Toggle button_Wall;        //墙纸按钮
    public Button button_Return; //返回按钮

    public RectTransform anim_parent;
    public RectTransform anim_child;

    //大窗口控制
    public GameObject panal_Parent;
    public GameObject panal_Menu;
    public GameObject panal_Floor;
    public GameObject panal_Window;
    public GameObject panal_Wall;

    public GameObject panal_LittleWindows;    //小窗口控制

    public Image background;

    public Image warningImage;    //修改提示文字
    /// <summary>
    /// Holds the fade enumerator currently in use; Start creates it, but it only runs once
    /// ChangeWarning starts it.
    /// </summary>
    IEnumerator warningRoutine;

    /// <summary>
    /// Each flag is passed by ref to ShowTheList and cleared there, so each panel's buttons are
    /// built only once.
    /// </summary>
    bool firstTime_ShowWall = true;    //初始化墙列表时候为全局，用来控制只执行一次的方法
    bool firstTime_ShowFloor = true;
    bool firstTime_ShowWindow = true;
    void Start()
    {
        //绑定单选按钮方法
        button_Floor.onValueChanged.AddListener(ShowFloor);
        button_Window.onValueChanged.AddListener(ShowWindow);
        button_Wall.onValueChanged.AddListener(ShowWall);
        //绑定返回主界面按钮方法
        button_Return.onClick.AddListener(Return);
        // Only creates the enumerator; nothing fades until an option is picked.
        warningRoutine = Show(warningImage);
    }

    void Return()
    {
        // Setting isOn to false inside these calls can raise onValueChanged again, which re-enters
        // the same method once with false; the repeat has no further effect.
        ShowWall(false);        //显示墙界面返回主界面
        ShowFloor(false);
        ShowWindow(false);
        panal_Parent.SetActive(false);    //改变界面有效性
        panal_Menu.SetActive(true);
        ProductsController.Instance.execute = true;   //让点名称会出信息


        // Snaps the notice to fully transparent instead of waiting for the fade to finish.
        warningImage.color = new Color(0, 0, 0, 0);
        Text warningText = warningImage.transform.GetChild(0).GetComponent<Text>();      //恢复提示
        warningText.color = new Color(1, 1, 1, 0);
        UIRoot.Instance.XuanfuAnNiuShow = true;                                    //玄父功能
    }

    //显示墙界面
    void ShowWall(bool b)
    {
        // Called both by the toggle's onValueChanged and by Return, so isOn is set here too so
        // that both stay in sync.
        panal_Wall.SetActive(b);
        button_Wall.isOn = b;
        // Runs whether the panel is being shown or hidden, so the first call of any kind,
        // including the one from Return, builds this list.
        ShowTheList(ref firstTime_ShowWall, "wall", panal_Wall);

        if (b)
        {
            // Expects child 0 to be the Text and child 1 the Image; the selected tab gets white
            // text and icon on a blue background.
            button_Wall.transform.GetChild(1).GetComponent<Image>().color = Color.white;
            button_Wall.transform.GetChild(0).GetComponent<Text>().color = Color.white;
            button_Wall.GetComponent<Image>().color = new Color(0.25f, 0.62f, 1f, 1f);
        }
        else
        {
            // An unselected tab goes back to dark grey text and icon on a white background.
            button_Wall.transform.GetChild(1).GetComponent<Image>().color = new Color(0.2f, 0.2f, 0.2f);
            button_Wall.transform.GetChild(0).GetComponent<Text>().color = new Color(0.2f, 0.2f, 0.2f);
            button_Wall.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }

    }

    //显示地板挖面
    void ShowFloor(bool b)
    {
        button_Floor.isOn = b;
        panal_Floor.SetActive(b);
        // Same pattern as ShowWall, with the "floor" list.
        ShowTheList(ref firstTime_ShowFloor, "floor", panal_Floor);

        if (b)
        {
            button_Floor.transform.GetChild(1).GetComponent<Image>().color = Color.white;
            button_Floor.transform.GetChild(0).GetComponent<Text>().color = Color.white;
            button_Floor.GetComponent<Image>().color = new Color(0.25f, 0.62f, 1f, 1f);
        }
        else
        {
            button_Floor.transform.GetChild(1).GetComponent<Image>().color = new Color(0.2f, 0.2f, 0.2f);
            button_Floor.transform.GetChild(0).GetComponent<Text>().color = new Color(0.2f, 0.2f, 0.2f);
            button_Floor.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
    }
    //显示窗户界面
    void ShowWindow(bool b)
    {
        button_Window.isOn = b;
        panal_Window.SetActive(b);
        // The window tab loads the "curtain" list.
        ShowTheList(ref firstTime_ShowWindow, "curtain", panal_Window);

        if (b)
        {
            button_Window.transform.GetChild(1).GetComponent<Image>().color = Color.white;
            button_Window.transform.GetChild(0).GetComponent<Text>().color = Color.white;
            button_Window.GetComponent<Image>().color = new Color(0.25f, 0.62f, 1f, 1f);
        }
        else
        {
            button_Window.transform.GetChild(1).GetComponent<Image>().color = new Color(0.2f, 0.2f, 0.2f);
            button_Window.transform.GetChild(0).GetComponent<Text>().color = new Color(0.2f, 0.2f, 0.2f);
            button_Window.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
    }


    /// <summary>
    /// Expects the panel's child 0/0/0 to be the list content holding a ToggleGroup, and child 1/0
    /// to be a Text whose value prefixes each button's label.
    /// </summary>
    void ShowTheList(ref bool firstTime, string house_option, GameObject panal)
    {

        if (firstTime)         //墙列表显示
        {
            var list = DataManager.Instance.LoadSign(house_option);
            int number = 1;
            foreach (var item in list)
            {
                GameObject go = Instantiate(Resources.Load<GameObject>("Button"), panal.transform.GetChild(0).GetChild(0).GetChild(0), false);
                ConfigButton cb = go.GetComponent<ConfigButton>();
                cb.index = item.index;
                cb.name = item.name;
                cb.house_option = house_option;
                cb.littleWindowsController = panal_LittleWindows;

                StartCoroutine(LoadImage(go, item.icon));

                // The label is the panel title plus a running count starting at 1, so a title "A"
                // gives "A1", "A2", and so on; the same string is stored in IDname.
                cb.IDname = cb.transform.GetChild(1).GetComponent<Text>().text = panal.transform.GetChild(1).GetChild(0).GetComponent<Text>().text + number++;
                cb.action += ConfigButton_action;

                // All toggles share the content's ToggleGroup, so turning one on turns the others
                // off.
                cb.GetComponentInChildren<Toggle>(true).group = panal.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<ToggleGroup>();

                // The item marked defult starts switched on and gets a highlighted label colour.
                cb.GetComponentInChildren<Toggle>(true).isOn = item.defult;
                if (item.defult)
                {
                    cb.transform.GetChild(1).GetComponent<Text>().color = new Color(0.12f, 0.5f, 255);
                }
            }
            // The flag is cleared through the ref so the caller's field records that the list now
            // exists.
            firstTime = false;
        }
    }

    private void ConfigButton_action(Sprite sprite, string optionName)
    {//修改按钮触发提示
        background.sprite = sprite;              //加载图片
        panal_LittleWindows.GetComponent<LittleWindowsController>().LoadingShow(false, 0);    //修改信息
        // A finished enumerator cannot be replayed, so the running one is stopped and a fresh one
        // created; the notice then restarts from transparent on every choice.
        StopCoroutine(warningRoutine);
        warningRoutine = Show(warningImage);
        ChangeWarning();
        // StartCoroutine runs Show's first step at once, and the text is set in that same frame.
        warningImage.transform.GetChild(0).GetComponent<Text>().text = DataManager.Instance.getLanguageValue("changeto") + "  " + optionName;
    }
    public void ChangeWarning()
    {//开始提示
        StartCoroutine(warningRoutine);
    }

    //修改提示
    IEnumerator Show(Image warningImage)
    {
        // Fade-in uses Lerp with t = deltaTime*6. At 60 fps t≈0.1, so alpha goes 0, 0.05, 0.095, …
        // until it passes 0.45, then both colours snap to their targets and the loop ends.
        // Color.Lerp clamps t, so a very long frame jumps straight to the target.
        warningImage.color = new Color(0, 0, 0, 0);
        Text warningText = warningImage.transform.GetChild(0).GetComponent<Text>();
        warningText.color = new Color(1, 1, 1, 0);

        while (warningImage.color.a < 0.5f || warningText.color.a < 0.9f)
        {
            warningImage.color = Color.Lerp(warningImage.color, new Color(0, 0, 0, 0.5f), Time.deltaTime * 6);
            warningText.color = Color.Lerp(warningText.color, new Color(1, 1, 1, 1), Time.deltaTime * 12);
            if (warningImage.color.a > 0.45f)
            {
                warningImage.color = new Color(0, 0, 0, 0.5f);
                warningText.color = new Color(1, 1, 1, 1);
            }
            yield return null;
        }
        // Holds the notice for 2 seconds, then fades out at a faster rate; below 0.05 both alphas
        // snap to 0, which satisfies the exit test.
        yield return new WaitForSeconds(2);
        while (warningImage.color.a > 0.01f || warningText.color.a > 0.01f)
        {
            warningImage.color = Color.Lerp(warningImage.color, new Color(0, 0, 0, 0), Time.deltaTime * 8);
            warningText.color = Color.Lerp(warningText.color, new Color(1, 1, 1, 0), Time.deltaTime * 16);
            if (warningImage.color.a < 0.05)
            {
                warningImage.color = new Color(0, 0, 0, 0);
                warningText.color = new Color(1, 1, 1, 0);
            }
            yield return null;
        }
    }


    //加载Icon
    IEnumerator LoadImage(GameObject go, string path)
    {

        // Asks DataManager for a URL with a size derived from the screen width, then polls the
        // request once per frame until it completes.
        path = DataManager.Instance.GetTheHttp(path, new Vector2(0.11230469f * Screen.width, 0.14160156f * Screen.width));
        WWW www = new WWW(path);
        

        while (!www.isDone)
        {
            yield return null;
        }

       
        // The sprite covers the whole downloaded texture with a centred pivot; the request is
        // disposed after the texture has been used.
        go.transform.GetChild(0).GetComponent<Image>().sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
        go.GetComponentInChildren<Image>(true).material = null;
        www.Dispose();
    }

    //界面出现的动画
    void OnEnable() {
        StartCoroutine(ShowAnimation());
    }
    IEnumerator ShowAnimation() {


        // Each loop moves 20% of the remaining distance per frame and snaps once within 5 units.
        // The parent covers 136 units in about 15 frames, then the child covers 500 units in about
        // 21 frames, one after the other.
        anim_parent.anchoredPosition = new Vector2(175, -486);
        anim_child.anchoredPosition = new Vector2(175, 250);

        while (Vector2.Distance(anim_parent.anchoredPosition, new Vector2(175, -350)) > 5)
        {
            anim_parent.anchoredPosition = Vector2.Lerp(anim_parent.anchoredPosition, new Vector2(175, -350),0.2f);
            yield return null;
        }
        anim_parent.anchoredPosition = new Vector2(175, -350);

        while (Vector2.Distance(anim_child.anchoredPosition, new Vector2(175, -250)) > 5)
        {
            anim_child.anchoredPosition = Vector2.Lerp(anim_child.anchoredPosition, new Vector2(175, -250), 0.2f);
            yield return null;
        }
        anim_child.anchoredPosition = new Vector2(175, -250);
        yield return null;
    }
}
