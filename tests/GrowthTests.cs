/*
 * Feeds GrowthUtils.CalculateGrowthFactor one day's readings at a time and checks the health
 * score, the growth factor, the gauges, the listed fixes, and the texture and colour flags it
 * raises on TreeCreate. Limits come first from an unloaded rules object, then from each tree
 * type's rule file. Grow passes each reading as both minimum and maximum, so one number lands in
 * one band. Its defaults score a perfect day, so each case moves only the input it is about.
 */
using System.Globalization;
using System.Linq;
using Xunit;
using Fix = DataActions.DataActionToFix;

public class GrowthTests : GameTest
{
    public GrowthTests()
    {
        // Limits and health are static and would carry over from the test before, so each test
        // starts from the unloaded rules' limits and health 100.
        GrowthUtils.SetTreeGrowthLimits(new ReadLSystemRules());
        GrowthUtils.SetCurrentHealthValue(100);
    }

    static ReadLSystemRules Rules(string type)
    {
        ReadLSystemRules rules = new ReadLSystemRules();
        // Fails the test at once when the type's rule file cannot be read.
        Assert.True(rules.Load(type));
        return rules;
    }

    static GrowthValues Grow(float temp = 21, int humidity = 55, int aqi = 0, float rain = 13.5f, float sun = 6, int previous = 100)
    {
        return GrowthUtils.CalculateGrowthFactor(temp, temp, humidity, humidity, aqi, 500, rain, sun, previous);
    }

    [Theory]
    [InlineData("oak", 4, 1.0f, "X=F[+}FXL][-{FXL]>FX ", 5f, 60f)]
    [InlineData("cherry", 3, 0.8f, "X=F[+}FXLO][-{FXOo][>+FXO]<FX ", 7f, 40f)]
    [InlineData("eucalyptus", 4, 1.2f, "X=FF[?>FXl][-<FXl]FX ", 8f, 35f)]
    public void LoadsEachTreeTypesRules(string type, int iterations, float length, string rule, float dormancy, float waterLogged)
    {
        ReadLSystemRules r = Rules(type);
        // All three types have one rule, axiom X and growth on. The rule string is compared whole,
        // trailing space included.
        Assert.Equal((iterations, length, "X", rule, 1, true), (r.iterations, r.length, r.axiom, r.arule, r.numberOfRules, r.growth));
        Assert.Equal((dormancy, waterLogged), (r.dormancyTemp, r.waterLogged));
        // None of the three files may make the loader log a DID NOT FIND line.
        Assert.DoesNotContain(log, l => l.StartsWith("DID NOT FIND"));
    }

    [Fact]
    public void RulesReadTheSameUnderACommaDecimalLocale()
    {
        CultureInfo before = CultureInfo.CurrentCulture;
        // de-DE writes decimals with a comma, yet length and width still come out as 1.0 and 0.12.
        // The culture is put back in finally because it would leak into later tests.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { Assert.Equal((1.0f, 0.12f), (Rules("oak").length, Rules("oak").width)); }
        finally { CultureInfo.CurrentCulture = before; }
    }

    [Fact]
    public void MissingRulesFailToLoad()
    {
        Assert.False(new ReadLSystemRules().Load("pine"));
        // Besides returning false, a failed load logs this line, which other code may look for.
        Assert.Contains(log, l => l.StartsWith("ReadLSystem Rules.Load : return  false"));
    }

    [Fact]
    public void IdealWeatherGivesFullHealthAndGrowth()
    {
        // With every input at its optimum, health is 100, the growth factor is 1.0, the AQI gauge
        // is full and no fix is listed.
        GrowthValues v = Grow();
        Assert.Equal(100, v.health, 6);
        Assert.Equal(1.0, v.growthFactor, 6);
        Assert.Equal(100, GrowthUtils.GetCurrentHealthValue());
        Assert.Equal(100, GrowthUtils.GetCurrentAQIValue());
        Assert.Empty(DataActions.listOfFixes);
    }

    [Theory]
    [InlineData(21, 20, 0, 13.5f, 6, Fix.DryHumidity, 89)]
    [InlineData(21, 85, 0, 13.5f, 6, Fix.WetHumidity, 89)]
    [InlineData(7.5f, 55, 0, 13.5f, 6, Fix.ColdTemp, 89)]
    [InlineData(0, 55, 0, 13.5f, 6, Fix.ColdTemp, 80)]
    [InlineData(30, 55, 0, 13.5f, 6, Fix.HotTemp, 89)]
    [InlineData(40, 55, 0, 13.5f, 6, Fix.HotTemp, 80)]
    [InlineData(21, 55, 101, 13.5f, 6, Fix.Polluted, 95)]
    [InlineData(21, 55, 151, 13.5f, 6, Fix.Polluted, 90)]
    [InlineData(21, 55, 201, 13.5f, 6, Fix.Polluted, 85)]
    [InlineData(21, 55, 301, 13.5f, 6, Fix.Polluted, 80)]
    [InlineData(21, 55, 0, 1, 6, Fix.NotEnoughRain, 89)]
    [InlineData(21, 55, 0, 37.5f, 6, Fix.ToMuchRain, 89)]
    [InlineData(21, 55, 0, 60, 6, Fix.ToMuchRain, 80)]
    [InlineData(21, 55, 0, 13.5f, 2, Fix.NotEnoughSunshine, 89)]
    [InlineData(21, 55, 0, 13.5f, 8.5f, Fix.ToMuchSunshine, 96)]
    [InlineData(21, 55, 0, 13.5f, 9.5f, Fix.ToMuchSunshine, 94)]
    [InlineData(21, 55, 0, 13.5f, 11, Fix.ToMuchSunshine, 92)]
    public void EachBandScoresItsFactorAndListsItsFix(float temp, int humidity, int aqi, float rain, float sun, Fix fix, double health)
    {
        // Each row moves one input out of its ideal band and lists exactly that fix. A first step
        // out costs 11 (89) and a farther band costs 20 (80). AQI costs 5 per band above 100 (95,
        // 90, 85, 80), and too much sunshine costs 4, 6 or 8 as it rises through 8.5, 9.5 and 11.
        GrowthValues v = Grow(temp, humidity, aqi, rain, sun);
        Assert.Equal(health, v.health, 6);
        Assert.Equal(new[] { fix }, DataActions.listOfFixes);
    }

    [Fact]
    public void GaugesSitAtAThirdOnTheBandsLowerEdge()
    {
        // Temperature 10, humidity 40 and rain 2 sit on the lower edges of their ideal bands under
        // these limits, where each gauge reads a third of its range.
        Grow(temp: 10, humidity: 40, rain: 2);
        foreach (double range in new[] { GrowthUtils.temperatureRange, GrowthUtils.humidityRange, GrowthUtils.rainfallRange })
            Assert.Equal(1 / 3.0, range, 4);
    }

    [Fact]
    public void ZeroFactorStopsGrowthAndBadAirOrFloodSwitchesTextures()
    {
        // An ideal run first leaves both material indexes at 0, then the flags are cleared so the
        // next call must raise them itself.
        Grow();
        TreeCreate.changeLeafTexture = TreeCreate.changeBlossomTexture = false;
        // AQI 301 and rain 60 are each in their worst band. Together they zero growth, switch
        // leaves and blossom to material 1 and empty the AQI gauge, and the ideal run after
        // switches them back to 0.
        GrowthValues v = Grow(aqi: 301, rain: 60);
        Assert.Equal(0, v.growthFactor);
        Assert.True(TreeCreate.changeLeafTexture && TreeCreate.changeBlossomTexture);
        Assert.Equal((1, 1), (TreeCreate.currentLeafMaterialIndex, TreeCreate.currentBlossomMaterialIndex));
        Assert.Equal(0, GrowthUtils.GetCurrentAQIValue());
        Grow();
        Assert.Equal((0, 0), (TreeCreate.currentLeafMaterialIndex, TreeCreate.currentBlossomMaterialIndex));
    }

    [Theory]
    [InlineData(60, 80)]
    [InlineData(300, 100)]
    [InlineData(-300, 0)]
    public void HealthAveragesWithPreviousAndIsClamped(int previous, int health)
    {
        // Worked example: an ideal day with previous 60 gives health (100+60)/2 = 80, a change of
        // 30 from the 50 set here, and a factor of 0.8. With 300 the average of 200 is clamped to
        // 100, and with -300 the average of -100 is clamped to 0.
        GrowthUtils.SetCurrentHealthValue(50);
        TreeCreate.changeLeafBaseColour = TreeCreate.changeBlossomBaseColour = false;
        GrowthValues v = Grow(previous: previous);
        Assert.Equal(health, GrowthUtils.GetCurrentHealthValue());
        Assert.Equal(health - 50, GrowthUtils.GetChangeInHealthValue());
        Assert.Equal(health * 0.01, v.growthFactor, 6);
        // Any change in health also flags both base colours for an update.
        Assert.True(TreeCreate.changeLeafBaseColour && TreeCreate.changeBlossomBaseColour);
    }

    [Fact]
    public void TreeLimitsMoveTheBandsAndOptimums()
    {
        // Cherry limits move the optimum, so 23 degrees, rain 11 and sun 8 score a full 100 with
        // no fix. Under the unloaded limits, sun 8.5 already counted as too much.
        GrowthUtils.SetTreeGrowthLimits(Rules("cherry"));
        Assert.Equal(100, Grow(temp: 23, rain: 11, sun: 8).health, 6);
        Assert.Empty(DataActions.listOfFixes);
        // At 31 degrees cherry drops to 86 and lists only HotTemp.
        Assert.Equal(86, Grow(temp: 31, rain: 11, sun: 8).health, 6);
        Assert.Equal(new[] { Fix.HotTemp }, DataActions.listOfFixes);
    }

    [Theory]
    [InlineData("Humidity", "Low", 20)]
    [InlineData("Humidity", "High", 100)]
    [InlineData("Humidity", "Medium", 60)]
    [InlineData("AirQuality", "Low", 51)]
    [InlineData("AirQuality", "High", 301)]
    [InlineData("AirQuality", "Medium", 101)]
    [InlineData("AirQuality", "Current", 0)]
    [InlineData("Humidity", "Current", 0)]
    [InlineData("Rainfall", "Low", 0)]
    public void DefaultIntWeatherValuesFollowTreeLimits(string type, string range, int value)
    {
        // Each range name picks a value from the eucalyptus limits. Rainfall is not served by the
        // int getter and gives 0, as Current does here.
        GrowthUtils.SetTreeGrowthLimits(Rules("eucalyptus"));
        Assert.Equal(value, TreeCreate.getDefaultIntWeatherValue(type, range));
    }

    [Theory]
    [InlineData("Temperature", "Low", 7)]
    [InlineData("Temperature", "High", 33)]
    [InlineData("Temperature", "Medium", 13)]
    [InlineData("Temperature", "Current", 0)]
    [InlineData("Sunshine", "Low", 6)]
    [InlineData("Sunshine", "High", 10)]
    [InlineData("Sunshine", "Medium", 8)]
    [InlineData("Sunshine", "Current", 0)]
    [InlineData("Rainfall", "Low", 2)]
    [InlineData("Rainfall", "High", 40)]
    [InlineData("Rainfall", "Medium", 20)]
    [InlineData("Rainfall", "Current", 1)]
    [InlineData("Humidity", "Low", 0)]
    public void DefaultFloatWeatherValuesFollowTreeLimits(string type, string range, float value)
    {
        // Humidity is not served by the float getter and gives 0, mirroring Rainfall in the int
        // getter. Rainfall's Current is 1, not 0.
        GrowthUtils.SetTreeGrowthLimits(Rules("cherry"));
        Assert.Equal(value, TreeCreate.getDefaultFloatWeatherValue(type, range));
    }
}
