namespace SolbeTro
{
    public enum PropertyAddType
    {
        Settlement_score = 1,       //结算界面的分数+N
        Settlement_coin,            //结算界面金币+N
        Settlement_ex,              //结算界面经验+N
        Settlement_glory,           //结算界面的荣耀值+N
        Playing_score_prop,         //游戏中分数+N    [吸收道具时分数*（1+N/100）,向上取整]
        Playing_score_tread,        //游戏中分数+N    [踏过安全点时加分*（1+N/100）,向上取整]
        Playing_coin_tread,         //游戏中金币+N    [踏过安全点时掉落的金币 *（1+N/100）,向上取整]
        Playing_score_perfect,      //游戏中分数+N    [穿过障碍时加分*（1+N/100）,向上取整]
        Playing_coin_perfect,       //游戏中金币+N    [穿过障碍时掉落金币*（1+N/100）,向上取整]
        Playing_score_snowman,      //游戏中分数+N    [击杀雪人时分数*（1+N/100）,向上取整]
        Playing_coin_snowman,       //游戏中金币+N    [击杀雪人时金币*（1+N/100）,向上取整]
        Playing_hp_tread,           //游戏中小美进入足够远的安全区回复5%的能量,足够远的安全区的路程是道具的作用数值
        Settlement_coin_add50,      //结算界面的金币额外获一份数值的金币
        Playing_hp_tread_add20,     //游戏中踩足够远的安全区的时候恢复20HP
        Playing_attack3_buff,       //放出三个冰弹
        Playing_vigor_tread,        //体力全满
        Playing_unbeatable,         //无敌N秒
        Playing_tunnel,             //传送到标记点

        Partner_spear1, //使用者花岗土内丹阶数加成花岗土效果
        Partner_firebird1,//使用者小樱之火内丹阶数加成小樱之火效果
        Partner_prop_sm1,//增加小芽内丹持续时间
        Partner_prop_lx1,//玄根内丹效果增加
        Partner_gold_wave1,//家族图腾内丹阶数加成金币效果

        PropSkill_power,//分身寒号鸟充能加速
        PropSkill_leidi,//分身雷地开局是否掉落雷电闪
        PropSkill_tianshen,//分身寒号鸟开局不是冰冻状态
        PropSkill_honghuang,//分身寒号鸟使用时菠萝贝数量增加

        Occultbuff_silver2coin,//闯关过程中，获得的银币总和  A% 兑换为菠萝贝。12为1,6为2

        Occultbuff_gonggong2duoduo,//闯关过程中，小美移动摧毁的障碍，奖励菠萝贝
        Occultbuff_magnet_time,//磁场时间加成

        Addition_hp,//加血上限
        Adition_atk,//攻击力上限
        Addition_prop_time,//所有道具作用时间增加
        Beiken_start = 35,//开局赠一个随机道具
        Beiken_die,//小美濒死时赠一个丸子 

        Addition_prop_score,//道具加分
        Playing_mp_save,//保留银币
        Playing_hp_save,//保留红苹果
        Playing_mp_perfect,//完美分享获得银币
        Playing_hp_prop,//吸收道具恢复能量

        RoleSkill_destory,//分裂能力摧毁障碍物
        RoleSkill_score_add,//能力加分
        RoleSkill_coin_add,//能力加金币

        Partner_spear2,
        Partner_spear3,

        Partner_firebird2,
        Partner_firebird3,

        Partner_prop_sm2,
        Partner_prop_sm3,

        Partner_prop_lx2,
        Partner_prop_lx3,

        Partner_gold_wave2,
        Partner_gold_wave3,

        Playing_glide,//冲刺后能滑行
        Playing_fly1,//冲刺后能飞能持续N秒
        Playing_fly2,//冲刺后能飞能持续N秒
        Playing_fly3,//冲刺后能飞能持续N秒

        Addition_maxmp,
        Playing_mp_snowman,
        Playing_hp_snowman
    }
}
