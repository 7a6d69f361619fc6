/*
 * Checks GetMaxValueInDic, which returns the value of the largest key not above the number. The
 * table is listed out of key order, so the lookup can't depend on insertion order.
 */
using System.Collections.Generic;
using Xunit;

// Income from sparse threshold tables (BattleData's WinGolds, LoseGolds, LevelGolds).
public class MathUtilsTests
{
    [Fact]
    public void MaxValueInDicTakesTheLargestKeyNotAboveTheNumber()
    {
        var winGolds = new Dictionary<int, int> { { 6, 2 }, { 3, 1 }, { 9, 3 } };

        // Below the smallest key, 3, nothing matches and the result is 0. A number of 7 takes key
        // 6's value 2, and 12 keeps key 9's value 3.
        Assert.Equal(0, 2.GetMaxValueInDic(winGolds));
        Assert.Equal(1, 3.GetMaxValueInDic(winGolds));
        Assert.Equal(2, 7.GetMaxValueInDic(winGolds));
        Assert.Equal(3, 9.GetMaxValueInDic(winGolds));
        Assert.Equal(3, 12.GetMaxValueInDic(winGolds));
    }
}
