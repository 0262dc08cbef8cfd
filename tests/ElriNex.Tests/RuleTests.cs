/*
 * Checks that Tolerances accepts values on or inside a limit and refuses values outside it. Also
 * checks that column numbers and spreadsheet-style letters convert both ways.
 */
using ElriNex.Application;
using ElriNex.Domain.CommonValueObjects;

namespace ElriNex.Tests;

public class RuleTests
{
    [Fact]
    public void TolerancesAcceptOnAndInsideALimitAndRefuseOutside()
    {
        var tolerances = new Tolerances();

        Assert.True(tolerances.TestWidth(1000 + tolerances.WidthPlus, 1000));
        Assert.True(tolerances.TestHeight(999.5, 1000));
        Assert.False(tolerances.TestThickness(19.1, 18));
        Assert.True(tolerances.TestAngle(89.5));
        Assert.False(tolerances.TestAngle(90.6));
        Assert.False(tolerances.TestOutOfSquare(-0.8));

        // Angles are measured around 90. At 89.3 the angle is 0.7 below, which is inside the 1.0
        // minus limit. At 90.3 it is 0.3 above, which is past the 0.2 plus limit.
        var asymmetric = new Tolerances(anglePlus: 0.2, angleMinus: 1.0);
        Assert.True(asymmetric.TestAngle(89.3));
        Assert.False(asymmetric.TestAngle(90.3));
    }

    /// <summary>
    /// Letters count in base 26 with no zero digit, so 27 is AA and 703, which is 26 times 26 plus
    /// 26 plus 1, is AAA.
    /// </summary>
    [Theory]
    [InlineData(1, "A")]
    [InlineData(26, "Z")]
    [InlineData(27, "AA")]
    [InlineData(52, "AZ")]
    [InlineData(703, "AAA")]
    public void ColumnAddressAndItsParseAgree(int number, string letters)
    {
        Assert.Equal(letters, CellConfigRow.ColumnAddress(number));
        // Lowercase input must parse to the same number as the uppercase letters.
        Assert.True(CellConfigRow.TryParseColumnNumber(letters.ToLowerInvariant(), out var parsed));
        Assert.Equal(number, parsed);
    }

    [Fact]
    public void ColumnLettersRefuseOtherCharacters() => Assert.False(CellConfigRow.TryParseColumnNumber("1A", out _));
}
