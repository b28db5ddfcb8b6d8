/*
 * Achievement categories numbered explicitly from 1 to 22 with no gaps, so no member has the value
 * 0, which is the default of an uninitialised AchievementType field.
 */
namespace SolbeTro
{
    public enum AchievementType
    {
        ShouJiJinBi = 1,
        ShouJiJiFen = 2,
        JueSeJiNeng = 3,
        XiaoMeiShiLaiMu = 4,
        XiaoEMoMeiShiLaiMu = 5,
        XiaoMeiXianRenZhang = 6,
        WanMeiJiBai = 7,
        XiaoHaoJinBi = 8,
        JueSeShengJiDao = 9,
        ChouQuZhuangBei = 10,
        DengLu = 11,
        ChuangGuanHuangGuan = 12,
        WuJinMoShi = 13,
        YongYouJueSe = 14,
        YongYouTuoLuo = 15,
        YongYouZhuangBan = 16,
        ZhuanShiHuoDe = 17,
        XiaoMeiBingXueXiong = 18,
        FuHuo = 19,
        ZhangHaoShengJiDao = 20,
        DanJuJiFen = 21,
        DanJuJinBi = 22

    }

}
