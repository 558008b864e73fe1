/*
 * Steps an indicator object across the prize squares of a wheel, one square at a time, speeding up
 * through the first half of a run and slowing through the rest. StartOnce begins a run only while
 * paused and schedules LinearLottate every 0.01 seconds. Each tick adds the current speed to an
 * accumulated offset, and once the offset reaches max_speed, GoNext moves the indicator one
 * square. When the step count reaches tatalGrid, RestartRollTable cancels the schedule and allows
 * the next run.
 */
using UnityEngine;

/// <summary>
/// 赌场转盘
/// UIGrid(面板、方格)包含很多UISprite(单个方格)
/// </summary>
public class StateCasinoView : BaseView
{
    //大格UIGrid包含白色小格数量
    public UISprite[] prizeArray;
    //指示物
    public GameObject lightObject;
    //当前格子位置
    int cur_gridIndex = 0;
    //速度
    float speed;
    //每次前进距离
    float offset = 0f;
    /// <summary>
    /// Steps in one run, set in Start: 64 + 9 = 73.
    /// </summary>
    float tatalGrid = 0;

    public UISlider sliderBar;
    public UILabel hasLabel;
    public UILabel totalLabel;
    public UILabel tableNameLabel;

    private int hasTimes = 0;
    private int totalTimes = 0;

    //进度条值
    float barValue = 0;

    //暂停
    bool isPause = true;
    //最大速度
    float max_speed = 1;
    //偏移量速度(控制开始速度)
    float offset_speed = 0.1f;
    //目标格子数量
    float base_targetGrid = 64;
    //额外格子追加
    int extra_targetGrid = 9;
    //[调试用]倍率，决定刹车弹性减速幅度(调整除数可以改变稳定值)
    float ratio = 3;

    string[] tableNames = new string[] { "黄金转盘", "一般转盘" };

    // Use this for initialization
    void Start()
    {
        tatalGrid = base_targetGrid + extra_targetGrid;
        SetRightBarInfo(9, 10);
    }
    /// <summary>
    /// The parameters hide the fields of the same names, so only the labels and the slider change.
    /// Start passes 9 of 10, which gives a slider value of 0.9.
    /// </summary>
    void SetRightBarInfo(int hasTimes, int totalTimes)
    {
        this.hasLabel.text = hasTimes.ToString();
        this.totalLabel.text = totalTimes.ToString();
        this.tableNameLabel.text = tableNames[0].ToString();

        //设置进度条
        sliderBar.sliderValue = (float)hasTimes / totalTimes;
    }


    public void StartOnce()
    {
        // A second call during a run is ignored, because isPause stays false until
        // RestartRollTable.
        if (isPause)
        {
            isPause = false;
            cur_gridIndex = 0;
            lightObject.transform.position = prizeArray[0].transform.position;
            InvokeRepeating("LinearLottate", 0f, 0.01f);
        }
    }

    void LinearLottate()
    {
        if (cur_gridIndex <= base_targetGrid / 2)
        {
            // Speed-up phase, up to index 32. Index 0 gives 0.1 and index 32 gives 32/73 + 0.1 ≈
            // 0.54.
            speed = cur_gridIndex / tatalGrid + offset_speed;
        }
        else
        {
            // Slow-down phase. Index 33 gives 40/73 × 3 + 0.1 ≈ 1.74, so one add passes 1 and the
            // next tick steps. Index 72 gives 1/73 × 3 + 0.1 ≈ 0.14, so each step takes more ticks
            // near the end.
            speed = (tatalGrid - cur_gridIndex) / tatalGrid * ratio + offset_speed;
        }

        if (offset < max_speed)
        {
            offset += speed;
            Debug.Log("++++");
        }
        else
        {
            Debug.Log("over");
            offset = 0;
            //切换指示器索引
            GoNext();
        }
        Singleton<LogManager>.instance.DebugLog("speed:  " + speed + ",cur_gridIndex:  " + cur_gridIndex);

        if (cur_gridIndex >= (base_targetGrid + extra_targetGrid))
        {
            RestartRollTable();
        }
    }
    void RestartRollTable()
    {
        isPause = true;

        //重置所有标记
        CancelInvoke();
        speed = 0;
        offset = 0;
    }

    void GoNext()
    {
        // The index keeps counting past the array length and the modulo wraps it. With 8 squares,
        // a run ending at 73 stops on square 1.
        cur_gridIndex++;
        //按格子数取模
        lightObject.transform.position = prizeArray[cur_gridIndex % prizeArray.Length].transform.position;
    }

    void OnClickBackStateCommunityHall()
    {
        Singleton<LogManager>.instance.DebugLog("load StateCommunityHall OK");
        Singleton<SwitchSceneManager>.instance.BackToPreviousScene();
    }

}
