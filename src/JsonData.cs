/*
 * Data classes that describe a JSON configuration payload. A Data root wraps a ListClass, which
 * holds one General settings object, lists of shop seeds, levels, props, friend, withdraw, welfare
 * and fruit-reward rows, robot entries and a list of appointment hours. Nearly every config value
 * is a string, so consumers parse numbers themselves; PropsMove, for example, runs int.Parse on
 * Props.CountdownOfProps. Robot ids and the RobotDynamic counters are typed int instead.
 */
using LitJson;
using System.Collections.Generic;
using Newtonsoft.Json;

public class General
{
    //普通水滴容量(任务加水滴产量到‘设置’g)
    public string WaterMax { get; set; }
    //普通水滴(任务加固定值到‘设置’水滴数量)
    public string WaterNum { get; set; }
    //普通水滴产生频率(任务缩短时间到‘设置’s)
    public string GenerateWater { get; set; }
    //浇水所需水量(浇水所需水量)
    public string WateringNum { get; set; }
    //结果水滴比例(任务buff增加到‘设置’%)
    public string WaterProportion { get; set; }
    //果实比例(任务buff增加到‘设置’%)
    public string FruitProportion { get; set; }
    //偷取次数(任务buff增加到‘设置’)
    public string StealTimes { get; set; }
    //植物ameter0到1阶段占比(42%)
    public string TreeRatio_1 { get; set; }
    //植物1到2阶段占比(23%)
    public string TreeRatio_2 { get; set; }
    //植物2到3阶段占比(35%)
    public string TreeRatio_3 { get; set; }
    //偷取水果的比例(任务buff增加到‘设置’%)
    public string StealFWRatio { get; set; }
    //偷取果实的时候(20%)
    public string StealFruitsRatio { get; set; }
    //偷取水的时候(15%)
    public string StealWaterRatio { get; set; }
    //小猪存钱罐储存(24小时后可以领取)
    public string PiggyBank { get; set; }
    //金猪奖励领取(金猪奖励金额)
    public string FreeGold { get; set; }
    //复活随机领取(额外获得偷取奖励)
    public string FreeWater { get; set; }
    //每日随机奖励(额外获得偷取奖励)
    public string FreeSteal { get; set; }
}
//商店种子
public class Seed_Shop
{
    //序列id
    public string id { get; set; }
    //种子名字
    public string SeedName { get; set; }
    //购买类型
    public string BuyType { get; set; }
    //购买价格
    public string BuyPrice { get; set; }
    //解锁
    public string Unlocking { get; set; }
    //出售价格_红包
    public string SellPriceRed { get; set; }
    //出售价格_金币
    public string SellPriceGold { get; set; }
    //活跃进度条
    public string ProgressBar { get; set; }
    /// <summary>
    /// Stored as text like the other seed fields, so readers must convert it before doing
    /// arithmetic.
    /// </summary>
    public string Growth { get; set; }
    //果实数量块数
    public string FruitsNum { get; set; }
    //果实生成几率
    public string GenerateRatio { get; set; }

    //获取经验值
    public string exp { get; set;}
}
//用户等级
public class Level
{
    //等级0.1.2.3
    public string id { get; set; }
    //获取经验值
    public string Exp { get; set; }
    //奖励类型
    public string RewardType { get; set; }
    //奖励数量
    public string RewardNum { get; set; }
}
//道具
public class Props
{
    //道具id
    public string id { get; set; }
    //每日道具名称
    public string PropsName { get; set; }
    //道具产生百分比
    public string Ratio { get; set; }
    //道具出产的频率
    public string PropsFrequency { get; set; }
    //放置倒计时时间    
    public string CountdownOfProps { get; set; }
    //描述    
    public string Desc { get; set; }
}
//好友数量奖励
public class Friends
{
    //等级
    public string id { get; set; }
    //好友奖励个数
    public string FriendsNum { get; set; }
    //初始化奖励金额
    public string Money { get; set; }
    //初始化邀请个数
    public string InviteNnum { get; set; }
    //是否领取
    public string IsWithDraw { get; set; }
}
//提现
public class Withdraw
{
    /// <summary>
    /// The row id is a string, as in the other config row classes.
    /// </summary>
    public string id { get; set; }
    //金额
    public string Money { get; set; }
    //天数
    public string Day { get; set; }
    //等级
    public string Level { get; set; }
    //视频
    public string Video { get; set; }
    //广告次数
    public string WatchNum { get; set; }
    //是否领取
    public string IsWithDraw { get; set; }
}
//福利
public class Welfare
{
    public string id { get; set; }
    //金额
    public string Money { get; set; }
    //等级
    public string Level { get; set; }
    //视频
    public string Video { get; set; }
    //广告次数
    public string WatchNum { get; set; }
    //是否领取
    public string IsWithDraw { get; set; }
}
//成熟果实数量红包奖励
public class FruitReward
{
    public string id { get; set; }
    //成熟果实总数
    public string total { get; set; }
    //奖励红包
    public string Money { get; set; }
    //领取点数  2点或者3点，12点
    public string AppNum { get; set; }
}

/// <summary>
/// Maps the payload's list object. Any property whose key is absent from the JSON stays null, so
/// readers should check before indexing.
/// </summary>
public class ListClass
{
    /// <summary>
    /// This is a single object rather than a list, so settings are read directly as list.General
    /// followed by the field name.
    /// </summary>
    public General General { get; set; }
    public List<Seed_Shop> Seed_Shop { get; set; }
    public List<Level> Level { get; set; }
    public List<Props> Props { get; set; }
    public List<Friends> Friends { get; set; }
    /// <summary>
    /// The property name is plural while its element class is singular Withdraw, and the same holds
    /// for Welfares.
    /// </summary>
    public List<Withdraw> Withdraws { get; set; }
    public List<Welfare> Welfares { get; set; }
    /// <summary>
    /// robot holds one entry, and TenRobot holds a list with the same Robot shape.
    /// </summary>
    public Robot robot { get; set; }
    public List<Robot> TenRobot { get; set; }
    //时间数组[2,3,12]
    public List<int> Appointment { get; set; }
    /// <summary>
    /// Each row pairs a ripe-fruit total with a red-bag reward and the hour it can be claimed.
    /// </summary>
    public List<FruitReward> AppointmentRed { get; set; }
}

/// <summary>
/// Root object, which expects the top-level JSON to carry a single list field.
/// </summary>
public class Data
{
    public ListClass list { get; set; }
}
/// <summary>
/// Has no members, so deserializing into it keeps no data.
/// </summary>
public class Errors
{

}
/// <summary>
/// id is typed int, while level and heat_img are kept as text.
/// </summary>
public class Robot
{
    public int id { get; set; }
    public string nickname { get; set; }
    public string level { get; set; }
    public string heat_img { get; set; }
}
/// <summary>
/// Holds one robot's watering and stealing record, as stored in DataManager.robotDynamicIns.
/// AutoFruits and AutoWater share their names with DataManager's per-robot lists.
/// </summary>
public class RobotDynamic
{
    public int id { get; set; }
    public string nickname { get; set; }
    public int AutoFruits { get; set; }
    public int AutoWater { get; set; }
    public int randomNum { get; set; }
    public int treeID { get; set; }
    public string level { get; set; }
}
