/*
 * Holds session-wide game state as public static fields: resource totals, fruit and robot steal
 * records, offline save values, tree state, level, reward flags and ad counters. Any script reads
 * or writes these fields directly, with no instance and no locking. Values last only while the app
 * runs unless other code saves them. The lists and dictionaries start empty and are shared by
 * every caller.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataManager {
	//  用于管理好总的资源数量
	public static double TotalMoney = 0;
	/// <summary>
	/// Water, gold and red-bag totals each start at 3000, while TotalMoney starts at 0. They are
	/// doubles, so fractional amounts are kept.
	/// </summary>
	public static double TotalWater = 3000;
	public static double TotalGlod = 3000;
	public static double TotalRedBag = 3000;
	public static double PartTotalGlod;
	public static double PartTotalRedBag;
    //所有果实的数量记录
    public static List<int> _GuoShiNum = new List<int>();
    //这个数据暂时不用 好友帮偷的数量
    public static int Steal_two = 0;
    //器人ID集合
    public static List<int> Auto_ID = new List<int>();
    //器人偷取果实的数量
    public static List<int> AutoFruits = new List<int>();
    //器人偷取水滴的数量
    public static List<int> AutoWater = new List<int>();

    //机器人喂水和偷取记录
    public static List<RobotDynamic> robotDynamicIns = new List<RobotDynamic>();
    public static List<int> isvideoLock = new List<int>();
    public static List<int> isPlant = new List<int>();
    public static List<GameObject> game = new List<GameObject>();
    //保存离线模式下的水值金币值
    public static int saveMoney = 0;
    //保存离线提现的金额
    public static int saveMoneyWithdraw = 0;
    //用于判断是不是已经给领取过了
    public static int saveFlag = 0;
    //保存修改时间
    public static string saveDate;

	   // 收集果实等级
    public static int level;
    // 经验值
    public static double Exp;
    // 每日页面时间记录
    public static int recordTime;
    //开始时间
    public static int recordStealTimes;
    //用于保存页面id
    public static string user_info_id;
    //消息个数
    public static int dynamic_num;
    //判断是不是有新的动态
    public static bool isDynamic;
    //判断是不是在播放动画
    public static bool isPlay = false;
    //是不在第一次登陆
    public static bool isFirstLogin;
    //保存离线模式下的水和重量
    public static Dictionary<Vector3, int> recordWater_1 = new Dictionary<Vector3, int>();
    /// <summary>
    /// Has the same shape as recordWater_1. Vector3 keys are compared by exact component equality,
    /// so a lookup finds an entry only when the position matches exactly.
    /// </summary>
    public static Dictionary<Vector3, int> recordWater_2 = new Dictionary<Vector3, int>();
    //保存树的状态
    public static bool _isHavaTree = false;
    /// <summary>
    /// The tree id and picture id both start at 0, and nothing here checks their range.
    /// </summary>
    public static int treeId = 0;
    public static int treeIdPic = 0;
    public static double treeSlider = 0;
    /// <summary>
    /// These are doubles like treeSlider, so partial progress is kept without rounding.
    /// </summary>
    public static double UserSlider = 0;
    public static bool getTree = false;
    public static bool OpenProps = false;
    // 领取倒计时奖励的标志位
    public static int timeRewardFlag = 0;
    /// <summary>
    /// Starts at zero alongside timeRewardFlag, and rewardTotalMoney starts at 0 as a double.
    /// </summary>
    public static int timeRewardDays = 0;
    public static double rewardTotalMoney = 0;
    // 领取倒计时奖励的数组
    public static List<int> timeRewardMoney = new List<int>();
    //记录当前的日期，如果明天登陆了application，红心减1
    public static string dateDay;
    //记录每日收获果实总数，若小于10，每日凌晨-1
    public static List<int> collectFruitNum = new List<int>();
    //记录看广告的个数,每3个广告可以领取转盘
    public static int adNumPerDay = 0;
    //记录服务器端发来的3,5,7.12
    public static int insertAdNum = 0;
    //记录转转乐是不是能坐起来
    public static int isGetWindow = 0;
    //记录红包领取成功，刷新
    public static int YinDaoId = 0;

    /// <summary>
    /// Starts false and is paired with YinDaoId above.
    /// </summary>
    public static bool IsOverYinDao = false;
}
