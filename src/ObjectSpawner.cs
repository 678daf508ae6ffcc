/*
 * Runs a level that moves along +X. As the drone passes X marks, FixedUpdate spawns houses every
 * 1000 units, a door after each group of houses, and batches of towers plus an arc of gems ahead
 * of the drone. Some batches swap one gem for a prop, and old houses and the starting floor are
 * removed. The class also keeps score, high score and gem count in static fields, shows them in UI
 * text, animates a label for each score change, and saves gems and high score to PlayerPrefs as
 * Base64 text. Start must run first because it creates the lists, loads saved values and starts
 * the battery timer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;

public class ObjectSpawner : MonoBehaviour {

	public GameObject goDrone; //无人机对象（判断无人机距离另外对象用）
    public GameObject goBase;  //游戏开始时的起始地板对象
	public GameObject goGem;   //宝石对象
	public GameObject goTower; //电塔对象
	public GameObject goHouse; //屋子对象
	public GameObject goDoor;  //屋子门对象
    public GameObject[] goProps; //游戏里的各种电源
	public Color[] houseColors;  //屋子的颜色组
	public Text scoreVal;  //显示得分
    public Text hscoreVal; //显示最高得分
	public Text gemVal;    //显示宝石数量
    public Text scoreNow;  //显示当前得分
    public Color scoreNowColorA;  //当前得分的颜色A
    public Color scoreNowColorB;  //当前得分的颜色B
    public Color textNormalColor; //文字正常的颜色
    public Color gemValColorA;    //宝石数颜色A
    public Color gemValColorB;    //宝石数颜色B
    public GameObject goTutorial; //教程游戏对象
    public GameObject goTips;     //提示游戏对象

    public static int SCORE_VAL   = 0;  //最终分数(一次游戏)
    public static int HSCORE_VAL  = 0;  //最高分数
    public static int GEM_VAL     = 0;  //获取的宝石数

	private float housePosX;  //屋子X位置
	private float gemPosX  = 50;  //一堆宝石的排列X位置
	private float towerPosX = 100; //随机创建电塔的X位置
	/// <summary>
	/// Starting below zero makes the first FixedUpdate spawn a batch at once, since the drone's X
	/// is then past this mark.
	/// </summary>
	private float objSpawnX = -0.5f;  //下一次创建物体的X位置
    private float objSpawnXoff   = 500;  //创建的X位置偏移，从500到1000区域任意创建
    private float houseLengthX   = 1000; //屋子的长度
    private float housePosXoff   = 450;  //X方向屋子的偏移
    public static float doorIntervalTime   = 0; //每一组屋子和门出现的时间间隔
    public static float goDestroyOffX      = 10;//物体销毁时，物体与无人机的X方向的距离
    public static int doorIntervalCount    = 4; //屋子和门4组切换颜色和角度
    public static int doorCount = 0;            //屋子的次数
    private List<GameObject> houseList;         //屋子队列
    private int houseSize  = 0;         //屋子数量
    private List<float> towerPosXList;  //所有电塔的X位置队列
	private float doorResetTime = 0;    //每一组屋子的起始时间记录
	private bool needCreateABattery = false;  //需要创建一组电池
    public static bool needChangeColor = false;  //屋子需要改变颜色
    public static Color houseNewColor  = Color.gray;    //屋子的新颜色
    public static bool needAlignA = false;   //需要排列出电塔A，上下错落排列电塔
    public static bool needAlignB = false;   //需要排列出电塔B，左右错落排列电塔
    public static float alignTowerPosY = 0;  //排列电塔的Y坐标
    public static bool showTutorial    = true;  //显示教程
    //是否改变了字体的显示颜色
    private bool scoreNowNew   = false;  //更换新分值
    private bool scoreNowAnim  = false;  //分值变动中动画效果
    private int scoreNowVal    = 0;      //分值涨跌大小
    private bool bestScoreSoundPlayed  = false; //最高分是否播放音效
	
    /// <summary>
    /// Static fields keep their values across scene reloads, so every counter and flag is reset
    /// here before the saved values are read back in.
    /// </summary>
    void Start () {

		SCORE_VAL   = 0;
        HSCORE_VAL  = 0;
        GEM_VAL = 0;
		doorIntervalCount = 4;
		needCreateABattery = false;
		doorCount   = 0;
        needAlignA  = false;
        needAlignB  = false;
        bestScoreSoundPlayed = false;

        loadSavaData();

		towerPosXList   = new List<float>();
        houseList       = new List<GameObject>();
        GameObject firstHouse = GameObject.FindGameObjectWithTag("dr_house");  
        Renderer renderer   = firstHouse.transform.GetChild(0).gameObject.GetComponent<Renderer>(); 
		// This writes to sharedMaterial, which changes the material asset itself, so every
		// renderer using that material gets the random grey-ish colour too.
		renderer.sharedMaterial.color   = ColorHSV.GetRandomColor(UnityEngine.Random.Range(0f,360f),
                                                                    UnityEngine.Random.Range(0.1f, 0.2f),
                                                                    UnityEngine.Random.Range(0.612f,0.688f));
        houseList.Add(firstHouse);
        houseSize ++;

        renderer = goDrone.transform.Find("deng_left").gameObject.GetComponent<Renderer>();
        Color lightColor = renderer.sharedMaterials[0].GetColor("_EmissionColor");
        Light[] lights       = goDrone.transform.GetComponentsInChildren<Light>();
        // The emission colour is copied onto the drone's lights only when it has exactly two of
        // them; any other count leaves the lights unchanged.
        if (lights.Length == 2) {
            lights[0].color  = lightColor;
            lights[1].color  = lightColor;
        }

        doorResetTime  = Time.fixedTime;
		needChangeColor = false;
		houseNewColor   = houseColors[0];
        // The two branches read different "do not show tutorial" keys. If that pref is set, or
        // showTutorial was already false, the tutorial stays hidden and the flag is cleared for
        // later runs.
        if (DroneControls.PLAYER_SCRENE == 3) { //Pro版支持跳过教程
            bool donotTutor = PlayerPrefsX.GetBool("dr_prefsX_donottutor_pro",false);
            if (!donotTutor && showTutorial) {
                goTutorial.SetActive(true);
            } else {
                showTutorial = false;
            }
        } else {
            bool donotTutor = PlayerPrefsX.GetBool("dr_prefsX_donottutor",false);
            if (!donotTutor && showTutorial) {
                goTutorial.SetActive(true);
            } else {
                showTutorial = false;
            }
        }

        if (DroneFlying.gameTimesCount >= 2) {
           bool donotTips = PlayerPrefsX.GetBool("dr_prefsX_donottips",false);
           if (!donotTips) {
                goTips.SetActive(true); //显示提示信息
           }
        }

        // Starts the timer that arms needCreateABattery once. The next prop slot that FixedUpdate
        // places after that is forced to goProps[0].
        StartCoroutine(createBattery());  //延时创建电池

    }

    //加载用户信息
    public void loadSavaData() {
        // dr_prefs_vgm = V_ValueGreenMin = GAME GEM VALUE Key
        string keyGemVal = PlayerPrefs.GetString("dr_prefs_vgm", string.Empty);
        // Saved values are the decimal number as UTF-8 text, Base64-encoded. An empty string means
        // nothing was saved, so the field keeps its reset value of 0. Text that is not valid
        // Base64 or not an integer throws here.
        if (keyGemVal.Length > 0) {
            keyGemVal   = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(keyGemVal)); //解码
            GEM_VAL     = int.Parse(keyGemVal);
            gemVal.text = GEM_VAL.ToString();
        }
        string keyScoreVal;
        // dr_prefs_vhs_3 = V_ValueHighScore_CameraPosition3 or dr_prefs_vhspro_3 : besterScore
        if (DroneControls.PLAYER_SCRENE == 3) {
            int newCameraPos  = PlayerPrefs.GetInt("dr_prefs_camerapos",2); //当前摄像机位置
            // The high-score key depends on the version and the camera position. When
            // PLAYER_SCRENE is 3, positions above 2 are clamped to 2, so "dr_prefs_vhspro_" has at
            // most keys 0 to 2.
            if (DroneControls.PLAYER_SCRENE == 3 && newCameraPos > 2) { //pro 版
                newCameraPos  = 2; //摄像机只有3种视角（屏幕只有3种）
            }
            keyScoreVal   = PlayerPrefs.GetString("dr_prefs_vhspro_" + newCameraPos, string.Empty);
        } else {
            keyScoreVal   = PlayerPrefs.GetString("dr_prefs_vhs_" + PlayerPrefs.GetInt("dr_prefs_camerapos",2), string.Empty);
        }
        if (keyScoreVal.Length > 0) {
            keyScoreVal   = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(keyScoreVal)); //解码
            HSCORE_VAL    = int.Parse(keyScoreVal);
            hscoreVal.text= HSCORE_VAL.ToString();
        } else {
            HSCORE_VAL = 0;
            hscoreVal.text= HSCORE_VAL.ToString();
        }
    }

    /// <summary>
    /// Waits one second, then puts the gem count text back to its normal colour after addGem has
    /// flashed it.
    /// </summary>
    IEnumerator changeGemValColor() { //改变文字颜色
        yield return new WaitForSeconds(1);
        gemVal.color = textNormalColor;
    }

    IEnumerator createBattery() { //延时后创建一组电池
        yield return new WaitForSeconds(DroneFlying.DRONE_BATTERY_TIME);
        needCreateABattery    = true;
    }

	//增加宝石数量
	public bool addGem(int val, bool saveData = false) { 
        //如果有电池，要减去宝石数量，但是不够了
        if (val < 0 && GEM_VAL < -val) { 
            gemVal.color = gemValColorB; //变色
            StartCoroutine(changeGemValColor());
            return false;
        } else if (val < 0) {
            gemVal.color = gemValColorA; //变色
            StartCoroutine(changeGemValColor());
        }
        GEM_VAL += val;
        // Clamps the count at zero.
        GEM_VAL = Mathf.Max(0, GEM_VAL); //宝石数量最少0
		gemVal.text = GEM_VAL.ToString();
        if (saveData) { //自动保存用户数据
            PlayerPrefs.SetString("dr_prefs_vgm", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(GEM_VAL.ToString())));
        }
        return true;
	}
    //增加最高分数
	public void addHscore(int val, bool saveData = false) { 
		// Adds to the stored best rather than replacing it, so callers pass the difference. When
		// saveData is set, it writes to the same key that loadSavaData reads.
		HSCORE_VAL += val;
		hscoreVal.text = HSCORE_VAL.ToString();
        if (saveData) {
            // dr_prefs_vhs_3 = V_ValueHighScore_CameraPosition3
            if (DroneControls.PLAYER_SCRENE == 3) {
                int newCameraPos  = PlayerPrefs.GetInt("dr_prefs_camerapos",2); //当前摄像机位置
                if (DroneControls.PLAYER_SCRENE == 3 && newCameraPos > 2) { //pro 版
                    newCameraPos  = 2; //摄像机只有3种视角（屏幕只有3种）
                }
                PlayerPrefs.SetString("dr_prefs_vhspro_" + newCameraPos, Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(HSCORE_VAL.ToString())));
            } else {
                PlayerPrefs.SetString("dr_prefs_vhs_" + PlayerPrefs.GetInt("dr_prefs_camerapos",2), Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(HSCORE_VAL.ToString())));
            }
        }
        
	}
    //增加得分显示
    public void addScore(int val) {
        SCORE_VAL += val;
        // The sound plays only once per run: the first time the running score passes the loaded
        // high score.
        if (!bestScoreSoundPlayed && SCORE_VAL > HSCORE_VAL) { //超过历史最高分播放音效
            AudioFX.bestScoreSound();
            bestScoreSoundPlayed = true;
        }
        scoreVal.text = SCORE_VAL.ToString();
        // Only records the change. FixedUpdate sees scoreNowNew on its next tick, resets the label
        // and starts the float-and-fade animation.
        scoreNowVal = val;  
        if (val > 0) {
            scoreNow.text   = "+" + val;
        } else {
            scoreNow.text   = string.Empty + val;
        }
        scoreNowNew    = true;
        scoreNowAnim   = false;
	}

	void Update () {
		
	}

	//二阶贝赛尔
	Vector2 Bezier2(Vector2 Start, Vector2 Control, Vector2 End, float t) {
        return ((1.0f - t) * (1.0f - t) * Start + 2 * t * (1.0f - t) * Control + t * t * End);
	}
    Vector3 Bezier2(Vector3 Start, Vector3 Control, Vector3 End, float t) {
        return ((1.0f - t) * (1.0f - t) * Start + 2 * t * (1.0f - t) * Control + t * t * End);
    }

    Vector2 Bezier3(Vector2 s, Vector2 st, Vector2 et, Vector2 e, float t) { 
        // Cubic Bezier written in nested (Horner) form. It gives s at t = 0 and e at t = 1.
        return (((-s + 3 * (st - et) + e) * t + (3 * (s + et) - 6 * st)) * t + 3 * (st - s)) * t + s; 
    }
    Vector3 Bezier3(Vector3 s, Vector3 st, Vector3 et, Vector3 e, float t) { 
        return (((-s + 3 * (st - et) + e) * t + (3 * (s + et) - 6 * st)) * t + 3 * (st - s)) * t + s; 
    }

	void FixedUpdate () {

        if (scoreNowNew) { //更换字体颜色默认显示坐标
            // Each new value restarts from (-110, 140) at zero alpha, coloured A for gains and B
            // for losses or zero.
            scoreNow.gameObject.transform.localPosition = new Vector3(-110, 140, 0);
            if (scoreNowVal > 0) {
                scoreNow.color  = scoreNowColorA;
            } else {
                scoreNow.color  = scoreNowColorB;
            }
            scoreNow.GetComponent<CanvasRenderer>().SetAlpha(0);
            scoreNowAnim    = true; //播放动画
            scoreNowNew     = false;
        }

        if (scoreNowAnim) { //获取变化分值数量的动画效果
            //向上飘的动画效果
            scoreNow.gameObject.transform.localPosition = Vector3.Lerp(scoreNow.gameObject.transform.localPosition, new Vector3(-110, 180, 0), 6f * Time.fixedDeltaTime);
            //透明度效果
            scoreNow.CrossFadeAlpha(1, 0.3f, true);
            if (scoreNow.GetComponent<CanvasRenderer>().GetAlpha() >= 0.99f) {
                scoreNow.CrossFadeAlpha(0, 0.2f, true);
                scoreNowAnim = false;
            }
        }

		if (needChangeColor) { //更换房屋颜色
			Renderer renderer  = goHouse.transform.GetChild(0).gameObject.GetComponent<Renderer>(); 
			// Eases the shared house material toward houseNewColor by 1.6 × fixedDeltaTime of the
			// remaining difference per tick.
			renderer.sharedMaterial.color = Color.Lerp(renderer.sharedMaterial.color, houseNewColor, 1.6f * Time.fixedDeltaTime);
			if (renderer.sharedMaterial.color == houseNewColor) { //已经变到目标颜色
				needChangeColor = false;
			}
		}

        // housePosX starts at 0. When the drone passes 0, the mark moves to 1000 and a house
        // spawns at 1450. Past 1000, the next one spawns at 2450, and so on.
        if (goDrone.transform.position.x > housePosX) {
            housePosX += houseLengthX; //下一个房屋位置
            GameObject house = (GameObject)GameObject.Instantiate(goHouse, 
                                                                new Vector3(housePosX + housePosXoff, 0, 0), 
                                                                Quaternion.identity);
            houseList.Add(house);  //保存到
            houseSize++;  //累计房屋数量
        }

        // The check runs right after each add, so the list, including the house found in Start,
        // never holds more than three. The oldest is destroyed first.
        if (houseList.Count > 3) { //最多只有3个屋子
            Destroy(houseList[0]);
            houseList.RemoveAt(0); //删除，保存最多3件屋子
        }

        // houseSize starts at 1 for the house in Start. After three spawned houses it reaches 4, a
        // door is placed 50 units before the latest house mark, and the count restarts from 0.
        // doorIntervalTime records the seconds since the previous door.
        if (houseSize >= doorIntervalCount) {
			doorIntervalTime = Time.fixedTime - doorResetTime;
            GameObject.Instantiate(goDoor, new Vector3(housePosX - 50, 0, 0), Quaternion.identity);
            houseSize = 0;
            doorResetTime = Time.fixedTime;
			doorCount ++;
        }

        if (goBase != null) { //刚开始不是空，一定X距离后销毁
            if (goDrone.transform.position.x > 100) {
                GameObject.Destroy(goBase);
            }
        }

        // First batch: towers go in [100, 1100) and gems from x 50 to 1050. objSpawnX then becomes
        // 550, so the next batch is triggered halfway through the current one.
        if (goDrone.transform.position.x > objSpawnX) { //已经超过X坐标，生成下一路物体
            //下一批生成的宝石开始X坐标
            float gemStartPosX = 50;  if (DroneControls.PLAYER_SCRENE == 3) gemStartPosX = 80;
            float towerDirY    = 2;
            // Range with integers excludes the upper bound: 2 to 5 towers normally, 7 to 14 in an
            // aligned batch.
            int  towerRan = UnityEngine.Random.Range(2,6);
            if (needAlignA) { //排列电塔A
                towerRan  = UnityEngine.Random.Range(7,15);
                gemStartPosX = 20;
                alignTowerPosY = UnityEngine.Random.Range(10f, 48f);
            } else if (needAlignB) { //排列电塔B
                towerRan       = UnityEngine.Random.Range(7,15);
                gemStartPosX   = UnityEngine.Random.Range(30f, 50f);
                if (UnityEngine.Random.Range(0,2) == 1) {
                    towerDirY  = 2;
                    alignTowerPosY = UnityEngine.Random.Range(10f, 18f);
                } else {
                    towerDirY  = -2;
                    alignTowerPosY = UnityEngine.Random.Range(42f, 48f);
                }
            }
            float towerPosNextX = towerPosX + objSpawnXoff*2;
            for (int i = 1; i <= towerRan; i++) {
                float towerPosZ = 0;
                if (DroneControls.PLAYER_SCRENE == 3) { //Pro版本设置左右Z坐标
                    towerPosZ = UnityEngine.Random.Range(-16f, 16f);
                }
                if (needAlignB) { //排列电塔B
                    Vector3 pos = new Vector3(towerPosX + gemStartPosX * i, 0, towerPosZ);
                    // The window from 180 to 120 units before the batch end (920 to 980 in the
                    // first batch) is kept free of towers. An aligned tower that lands there is
                    // dropped, not moved.
                    if (pos.x > towerPosNextX - 180 && pos.x < towerPosNextX - 120) { 
                        continue;
                    }
                    GameObject.Instantiate(goTower, pos , Quaternion.identity);
                    towerPosXList.Add(pos.x);
                    // alignTowerPosY moves by ±2 after each aligned tower. Whichever code reads
                    // this static field sees a stepped value for each tower in turn.
                    alignTowerPosY += towerDirY;
                } else { //随机出现电塔位置
                    Vector3 pos = new Vector3(UnityEngine.Random.Range(towerPosX, towerPosNextX), 0, towerPosZ);
                    bool ridge = false; //是否太近了
                    for (int j=0; j < towerPosXList.Count; j++) {
                        if (pos.x > (towerPosXList[j] - gemStartPosX) && 
                                pos.x < (towerPosXList[j] + gemStartPosX)) { //屏蔽太近
                            ridge = true;
                            break;
                        }
                    }
                    if (pos.x > towerPosNextX - 180 && pos.x < towerPosNextX - 120) { //屏蔽太近
                        ridge = true;
                    }
                    if (ridge) {
                        // A rejected random spot is retried by undoing the increment, so the batch
                        // still ends with towerRan towers.
                        i --;
                        continue;
                    }
                    GameObject.Instantiate(goTower, pos , Quaternion.identity);
                    towerPosXList.Add(pos.x);
                }
            }
            towerPosX = towerPosNextX;
            // Alignment requests last for one batch only.
            needAlignA   = false;
            needAlignB   = false;

            int      gemCount  = UnityEngine.Random.Range(16, 22); //一系列是宝石，根据间隔
            float    gemPosNextX  = gemPosX + objSpawnXoff*2;
            // Gems are placed at t = i/gemCount for i = 1 to gemCount. The curve's start point
            // itself gets no gem, and the last gem sits exactly on ce.
            float    gemTime      = 1f/gemCount;
            Vector3  cs, ce, cc;   //贝赛尔曲线的三个点
            if (DroneControls.PLAYER_SCRENE == 3) {
                cs = new Vector3(gemPosX, 1.5f, UnityEngine.Random.Range(-16f, 16f));
                ce = new Vector3(gemPosNextX, 1.5f, UnityEngine.Random.Range(-16f, 16f)); //Pro版本设置左右Z坐标
                // The control point's random height, up to 100, lifts the row into an arc between
                // the two ends, which sit at height 1.5.
                cc = new Vector3(UnityEngine.Random.Range(cs.x, ce.x), UnityEngine.Random.Range(1.5f,100), 0);
            } else {
                cs = new Vector3(gemPosX, 1.5f, 0);
                ce = new Vector3(gemPosNextX, 1.5f, 0);
                cc = new Vector3(UnityEngine.Random.Range(cs.x, ce.x), UnityEngine.Random.Range(1.5f,100), 0);
            }
            int gemPropsPos   = 0;  //前面几个不需要出现PROPS
            // Props appear only after the first door. The slot index is 1 to gemCount−1, and 0
            // means no prop in this batch.
            if (doorCount > 0) { //门有多少次，才会显示
                gemPropsPos   = UnityEngine.Random.Range(1, gemCount); //宝石里有一个物体出现，比如电池
            }
            for (int i = 1; i <= gemCount; i++) {
                if (i == gemPropsPos) { //一定数量后知道随机的一个是电池出现
                    Vector3 pos   = Bezier2(cs, cc, ce, i * gemTime);
                    //随机宝石距离是否太近
                    bool ridge = false; //是否太近了
                    for (int j=0; j < towerPosXList.Count; j++) {
                        if (pos.x > (towerPosXList[j] - 6) && 
                                pos.x < (towerPosXList[j] + 6)) { //屏蔽太近
                            ridge = true;
                            break;
                        }
                    }
                    if (ridge) {
                        // If the prop spot is within 6 units of a tower, that index gets neither
                        // gem nor prop and the prop moves to the next index. If it moves past
                        // gemCount, no prop is placed.
                        gemPropsPos ++;
                        continue;
                    } 
                    if (needCreateABattery) { //创建电池
                        GameObject.Instantiate(goProps[0], pos, Quaternion.identity);
                        needCreateABattery = false;
                    } else { //创建特效动画
                        // The pool of props grows with the door count. After one door only indices
                        // 0 and 1 are possible, and the pool is capped by the array length.
                        GameObject.Instantiate(goProps[UnityEngine.Random.Range(0, Mathf.Min(doorCount+1, goProps.Length))], pos, Quaternion.identity);
                    }
                } else {
                    GameObject.Instantiate(goGem, Bezier2(cs, cc, ce, i * gemTime), Quaternion.Euler(90,0,0));
                }
            }
            gemPosX  = gemPosNextX;
            // Starts the next batch where this one ended, and triggers it once the drone is 500
            // units short of that end.
            objSpawnX= gemPosX - objSpawnXoff;
        }

        // Only the oldest entry is checked, and at most one entry is dropped per tick, once the
        // drone has passed its X.
        if (towerPosXList.Count > 0) {
            if (towerPosXList[0] < goDrone.transform.position.x) {
                towerPosXList.RemoveAt(0);
            }
        }
    }
}
