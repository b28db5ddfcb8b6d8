/*
 * Daily task categories numbered explicitly from 1 to 16 without gaps; the numbers differ from
 * AchievementType for same-named members, for example XiaoHaoJinBi is 6 here and 8 there.
 */
namespace SolbeTro
{
    public enum EveryDayTaskType
    {
        ShouJiJinBi = 1,
        XiaoMeiShiLaiMu = 2,
        XiaoMeiEMoShiLaiMu = 3,
        JueSeShengJi = 4,
        GouMaiZhuangBanBaoXiang = 5,
        XiaoHaoJinBi = 6,
        ChuangGuan = 7,
        WanMeiJiBai = 8,
        XiaoMeiBingXueXiong = 9,
        FuHuo = 10,
        DanJuJiFen = 11,
        DanJuJinBi = 12,
        JueSeJiNeng = 13,
        WuJinMoShi = 14,
        ShengJiTuoLuo = 15,
        ShengJiZhuangBan = 16
    }
}
