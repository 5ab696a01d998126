/*
 * The regrowth countdown of OS_LifeData: initProTimer works out the seconds left to the next life,
 * 0 when lives are full.
 */

public partial class OS_LifeData
{
    //距离下一条生命的秒数
    public long proTimer;

    void initProTimer()
    {
        proTimer = lifeNum >= MaxNumLife ? 0 : grow_interval - (Helper.getNowTimer() - lifeTimeStamp);
    }
}
