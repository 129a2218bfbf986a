/*
 * Turns daily weather and air-quality readings into a plant health score and a growth factor. Each
 * of the five factors is scored around a band: 0.9 at the band's edges, rising to 1.0 at the
 * optimum, and falling toward 0 outside it. Each score becomes up to 20 health points, and the sum
 * is averaged with the previous health. Readings outside a band register DataActions entries, and
 * 0..1 range positions are left in static fields. Tree colours and textures are updated through
 * TreeCreate. SetTreeGrowthLimits must run before CalculateGrowthFactor for tree-specific limits
 * to apply.
 */
using System;
using UnityEngine;

public static class GrowthUtils
{

    /// <summary>
    /// Column indices into the per-pollutant threshold arrays; lastIndex is their count, 7, and
    /// sizes goodAQI.
    /// </summary>
    public static int AQIIndex = 0;
    public static int PM10Index = 1;
    public static int PM25Index = 2;
    public static int O3Index = 3;
    public static int COIndex = 4;
    public static int NO2Index = 5;
    public static int SO2Index = 6;
    public static int lastIndex = 7;

    public static float crazyLowTemp = -20.0f;
    public static float crazyHighTemp = 50.0f;
    public static float dormancyTemp = 5.0f;
    public static float minIdealTemp = 10.0f;
    public static float maxIdealTemp = 28.0f;
    public static float wiltTemp = 32.0f;
    /// <summary>
    /// The midpoint of minIdealTemp and wiltTemp, not maxIdealTemp: (10 + 32) / 2 = 21, which lies
    /// inside the 10..28 ideal band. SetTreeGrowthLimits recomputes it.
    /// </summary>
    public static float optimumTemp = (minIdealTemp + wiltTemp) * 0.5f;

    /// <summary>
    /// Each row holds one threshold per column, falling from hazardous through moderate.
    /// CalculateGrowthFactor compares only the AQIIndex column.
    /// </summary>
    public static float[] maxAQIValue = { 500f, 604f, 500.4f, 604f, 50.4f, 2049f, 1004f };
    public static float[] hazardousAQI = { 301f, 425f, 250.5f, 405f, 30.5f, 1250f, 605f };
    public static float[] veryUnhealthyAQI = { 201f, 355f, 150.5f, 205f, 15.5f, 650f, 305f };
	public static float[] unhealthyAQI = { 151f, 255f, 55.5f, 165f, 12.5f, 361f, 186f };
    public static float[] unhealthySensitiveGroupsAQI = { 101f, 155f, 35.5f, 125f, 9.5f, 101f, 76f };
    public static float[] moderateAQI = { 51f, 55f, 12.1f, 55f, 4.5f, 54.1f, 36f };
    public static float[] goodAQI = new float[lastIndex];

    public static float maxSunshine = 10.0f;
    public static float maxIdealSunshine = 8.0f;
    public static float minIdealSunshine = 4.0f;
    public static float optimumSunshine = (minIdealSunshine + maxIdealSunshine) * 0.5f;

    public static float humidity100Percent = 100.0f;
    public static float minIdealHumidity = 40.0f;
    public static float maxIdealHumidity = 70.0f;
    public static float optimumHumidity = (minIdealHumidity + maxIdealHumidity) * 0.5f;

    public static float minIdealRain = 2.0f;
    public static float maxIdealRain = 25.0f;
    public static float waterLogged = 50.0f;
    public static float optimumRain = (minIdealRain + maxIdealRain) * 0.5f;

    public static float growthMultiplier = 0.4f;

    /// <summary>
    /// Kept within 0..100 and persists across calls; FBUtils reads it for the journal.
    /// </summary>
    private static int currentHealth = 100;
    private static int changeInHealth = 0;
    private static int currentAQI = 0;
    private static int currentBlossomIndex = 0;
    private static int currentLeafIndex = 0;
    /// <summary>
    /// Hold the texture choice made in the current call, while the current indices remember the
    /// last one applied, so TreeCreate is only called on a change.
    /// </summary>
    private static int updateBlossomIndex = 0;
    private static int updateLeafIndex = 0;

    /// <summary>
    /// Position of each reading on a 0..1 scale: below the band maps to about 0..0.33, inside to
    /// 0.33..0.66, and above to 0.66..1.
    /// </summary>
    public static double aqiRange = 0.0;
    public static double sunshineRange = 0.0;
    public static double temperatureRange = 0.0;
    public static double rainfallRange = 0.0;
    public static double humidityRange = 0.0;

    public static GrowthValues CalculateGrowthFactor(float minTemp, float maxTemp, int minHumidity, int maxHumidity, int minAQI, int maxAQI, float rainfall, float sunshine, int previousHealth)
    {
        GrowthValues values = new GrowthValues();
        // The weights multiply to 0.8 × 1.25 × 1.25 × 0.8 × 1.0 = 1.0, so all scores at 1 and
        // health 100 give a growth factor of 1.
        double humidityWeight = 0.8; 
        double temperatureWeight = 1.25; 
        double aqiWeight = 1.25; 
        double sunshineWeight = 0.8; 
        double rainfallWeight = 1.0; 
        double minPlantValue = 0.9;
        // Humidity 30..50 gives midHumidity 40, which is not below 40, so it falls into the
        // inside-band branch below optimum 55: the score is 0.9 + (1 − 15/15) × 0.1 = 0.9 and the
        // range is 0.5 − 1/6 ≈ 0.33.
        float midHumidity = (maxHumidity + minHumidity) * 0.5f;

        if (midHumidity < minIdealHumidity)
        {
            DataActions.AddDataToFix(DataActions.DataActionToFix.DryHumidity);
            // Below the band, the score falls linearly to 0 at zero humidity: a midpoint of 20
            // gives (1 − 20/40) × 0.9 = 0.45 and a range of 0.5 / 3 ≈ 0.17.
            values.humidityCalc = (1.0 - ((minIdealHumidity - midHumidity) / minIdealHumidity)) * minPlantValue;
            humidityRange = (midHumidity / minIdealHumidity) / 3.0f;
        }
        else if (midHumidity > maxIdealHumidity)
        {
            DataActions.AddDataToFix(DataActions.DataActionToFix.WetHumidity);
            // Above the band, the score falls from 0.9 at 70 to 0 at humidity100Percent: a
            // midpoint of 85 gives 0.45 and a range of 0.66 + 0.5 / 3 ≈ 0.83.
            values.humidityCalc = ((humidity100Percent - midHumidity) / (humidity100Percent - maxIdealHumidity)) * minPlantValue;
            humidityRange = 0.66 + ((midHumidity - maxIdealHumidity) / (humidity100Percent - maxIdealHumidity)) / 3.0f;
        }
        else if(midHumidity < optimumHumidity)
        {
            values.humidityCalc = minPlantValue + (1.0f - ((optimumHumidity - midHumidity) / (optimumHumidity - minIdealHumidity))) * (1.0 - minPlantValue);
            humidityRange = 0.5 - ((optimumHumidity - midHumidity) / (optimumHumidity - minIdealHumidity)) / 6.0f;
        }
        else
        {
            values.humidityCalc = minPlantValue + ((maxIdealHumidity - midHumidity) / (maxIdealHumidity - optimumHumidity)) * (1.0 - minPlantValue);
            humidityRange = 0.5 + ((midHumidity - optimumHumidity) / (maxIdealHumidity - optimumHumidity)) / 6.0f;
        }

        // A midpoint above humidity100Percent would push the range past 1, so it is clamped.
        if(humidityRange > 1.0)
        {
            humidityRange = 1.0;
        }
        else if(humidityRange < 0.0)
        {
            humidityRange = 0.0;
        }

        float midTemp = (minTemp + maxTemp) * 0.5f;

        // The wilt and dormancy checks come first so that extreme midpoints score 0 before the
        // partial branches are tried. A midpoint of 7.5 reaches the next branch: (1 − 2.5/5) × 0.9
        // = 0.45, with a range of 0.25.
        if (midTemp > wiltTemp)
        {
            values.temperatureCalc = 0.0;
            DataActions.AddDataToFix(DataActions.DataActionToFix.HotTemp);
            temperatureRange = 1.0;
        }
        else if (midTemp < dormancyTemp)
        {
            values.temperatureCalc = 0.0;
            DataActions.AddDataToFix(DataActions.DataActionToFix.ColdTemp);
            temperatureRange = 0.0;
        }
        else if (midTemp < minIdealTemp)
        {
            DataActions.AddDataToFix(DataActions.DataActionToFix.ColdTemp);
            values.temperatureCalc = (1.0 - ((minIdealTemp - midTemp) / (minIdealTemp - dormancyTemp))) * minPlantValue;
            temperatureRange = midTemp / minIdealTemp / 3.0f;
        }
        else if (midTemp > maxIdealTemp)
        {
            DataActions.AddDataToFix(DataActions.DataActionToFix.HotTemp);
            values.temperatureCalc = ((wiltTemp - midTemp) / (wiltTemp - maxIdealTemp)) * minPlantValue;
            temperatureRange = 0.66 + ((midTemp - maxIdealTemp) / (wiltTemp - maxIdealTemp)) / 3.0f;
        }
        else if (midTemp < optimumTemp)
        {
            values.temperatureCalc = minPlantValue + (1.0f - ((optimumTemp - midTemp) / (optimumTemp - minIdealTemp))) * (1.0 - minPlantValue);
            temperatureRange = 0.5 - ((optimumTemp - midTemp) / (optimumTemp - minIdealTemp)) / 6.0f;
        }
        else
        {
            // A midpoint of 24.5 scores 0.9 + (3.5 / 7) × 0.1 = 0.95; 21 scores 1.0 and 28 scores
            // 0.9.
            values.temperatureCalc = minPlantValue + ((maxIdealTemp - midTemp) / (maxIdealTemp - optimumTemp)) * (1.0 - minPlantValue);
            temperatureRange = 0.5 + ((midTemp - optimumTemp) / (maxIdealTemp - optimumTemp)) / 6.0f;
        }

        if (temperatureRange > 1.0)
        {
            temperatureRange = 1.0;
        }
        else if (temperatureRange < 0.0)
        {
            temperatureRange = 0.0;
        }       

        // Assume will be 0
        updateLeafIndex = 0;
        // Only minAQI is tested, stepping down the bands with defaults: at least 301 gives 0, 201
        // gives 0.25, 151 gives 0.5, 101 gives 0.75, and anything lower gives 1. The two worst
        // bands also switch the leaf texture index to 1.
        if (minAQI >= unhealthySensitiveGroupsAQI[AQIIndex])
        {
            DataActions.AddDataToFix(DataActions.DataActionToFix.Polluted);
            if (minAQI >= hazardousAQI[AQIIndex])
            {
                values.airQualityCalc = 0.0;
                updateLeafIndex = 1;
            }
            else if (minAQI >= veryUnhealthyAQI[AQIIndex])
            {
                values.airQualityCalc = 0.25;
                updateLeafIndex = 1;
            }
            else if(minAQI >= unhealthyAQI[AQIIndex])
            {
                values.airQualityCalc = 0.5;
            }
            else // should be an unhealthySensitiveGroup
            {
                values.airQualityCalc = 0.75;
            }
        }
        else
        {
            values.airQualityCalc = 1.0;
        }

        // The inverse of the score, so clean air is 0 and the hazardous band is 1.
        aqiRange = (1.0 - values.airQualityCalc);

        if (sunshine < minIdealSunshine)
        {
            DataActions.AddDataToFix(DataActions.DataActionToFix.NotEnoughSunshine);
            values.sunshineCalc = (1.0 - ((minIdealSunshine - sunshine) / minIdealSunshine)) * minPlantValue;
        }
        else if (sunshine > maxIdealSunshine)
        {
            DataActions.AddDataToFix(DataActions.DataActionToFix.ToMuchSunshine);
            // Above the ideal band the score is stepped: over 10 hours gives 0.6, over 9 gives
            // 0.7, and over 8 gives 0.8 with default limits.
            if (sunshine > maxSunshine)
            {
                values.sunshineCalc = 0.6;
            }
            else if (sunshine > (maxSunshine - 1f))
            {
                values.sunshineCalc = 0.7;
            }
            else if (sunshine > (maxSunshine - 2f))
            {
                values.sunshineCalc = 0.8;
            }
        }
        else if (sunshine < optimumSunshine)
        {
            // Five hours of sunshine scores 0.9 + (1 − 1/2) × 0.1 = 0.95; seven hours in the next
            // branch also scores 0.95, and six scores 1.0.
            values.sunshineCalc = minPlantValue + (1.0 - ((optimumSunshine - sunshine) / (optimumSunshine - minIdealSunshine))) * (1.0 - minPlantValue);
        }
        else
        {
            values.sunshineCalc = minPlantValue + (1.0 - ((sunshine - optimumSunshine) / (maxIdealSunshine - optimumSunshine))) * (1.0 - minPlantValue);
        }

        // Unlike the other ranges, this copies the score itself.
        sunshineRange = values.sunshineCalc;

        // Assume will be 0
        updateBlossomIndex = 0;
        // Waterlogging is tested first, so over 50 scores 0, sets the blossom texture index to 1,
        // and puts the range at the top.
        if (rainfall > waterLogged)
        {
            DataActions.AddDataToFix(DataActions.DataActionToFix.ToMuchRain);
            values.rainfallCalc = 0.0;
            updateBlossomIndex = 1;
            rainfallRange = 1.0;
        }
        else if (rainfall < minIdealRain)
        {
            DataActions.AddDataToFix(DataActions.DataActionToFix.NotEnoughRain);
            values.rainfallCalc = (1.0 - ((minIdealRain - rainfall) / minIdealRain)) * minPlantValue;
            rainfallRange = rainfall / minIdealRain / 3.0f;
        }
        else if (rainfall > maxIdealRain)
        {
            DataActions.AddDataToFix(DataActions.DataActionToFix.ToMuchRain);
            // Rainfall of 30 scores (50 − 30) / 25 × 0.9 = 0.72, with a range of 0.66 + 0.2 / 3 ≈
            // 0.73.
            values.rainfallCalc = ((waterLogged - rainfall) / (waterLogged - maxIdealRain)) * minPlantValue;
            rainfallRange = 0.66 + ((rainfall - maxIdealRain) / (waterLogged - maxIdealRain)) / 3.0f;
        }
        else if (rainfall < optimumRain)
        {
            values.rainfallCalc = minPlantValue + (1.0 - ((optimumRain - rainfall) / (optimumRain - minIdealRain))) * (1.0 - minPlantValue);
            rainfallRange = 0.5 - ((optimumRain - rainfall) / (optimumRain - minIdealRain)) / 6.0f;
        }
        else
        {
            values.rainfallCalc = minPlantValue + (1.0 - ((rainfall - optimumRain) / (maxIdealRain - optimumRain))) * (1.0 - minPlantValue);
            rainfallRange = 0.5 + ((rainfall - optimumRain) / (maxIdealRain - optimumRain)) / 6.0f;
        }

        if (rainfallRange > 1.0)
        {
            rainfallRange = 1.0;
        }
        else if (rainfallRange < 0.0)
        {
            rainfallRange = 0.0;
        }

        // Scaling each factor by 20 caps the five-factor sum at 100 health.
        values.humidityHealth = values.humidityCalc * 20.0;
        values.temperatureHealth = values.temperatureCalc * 20.0;
        values.airQualityHealth = values.airQualityCalc * 20.0;
        values.sunshineHealth = values.sunshineCalc * 20.0;
        values.rainfallHealth = values.rainfallCalc * 20.0;
        values.health = values.humidityHealth + values.temperatureHealth + values.airQualityHealth + values.sunshineHealth + values.rainfallHealth;

        int originalHealth = currentHealth;
        // Averages with the caller's previousHealth and truncates: 90 new and 100 previous gives
        // 95. The change is measured against the stored currentHealth instead.
        currentHealth = (int)((values.health + previousHealth) * 0.5f);
        // An air score of 0.5 gives 10 health points and a currentAQI of 50.
        currentAQI = (int)(values.airQualityHealth * 5.0); // 5 is a 100 divided by 20, the max health divided by max raw
        if(currentHealth > 100)
        {
            currentHealth = 100;
        }
        else if(currentHealth < 0)
        {
            currentHealth = 0;
        }

        changeInHealth = currentHealth - originalHealth;
        // Colours are refreshed only when the stored health actually moved.
        if (changeInHealth != 0)
        {
            TreeCreate.UpdateBlossomBaseColour();
            TreeCreate.UpdateLeafBaseColour();
        }

        // Check for texture changes...
        if(currentBlossomIndex != updateBlossomIndex || currentLeafIndex != updateLeafIndex)
        {
            currentBlossomIndex = updateBlossomIndex;
            currentLeafIndex = updateLeafIndex;
            // Both textures are pushed together whenever either index changes.
            TreeCreate.UpdateBlossomTexture(currentBlossomIndex);
            TreeCreate.UpdateLeafTexture(currentLeafIndex);
        }

        // The growth factor is a product, so any factor scoring 0 makes it 0. All scores at 1 with
        // health 50 give 0.5.
        double healthFactor = currentHealth * 0.01;
        values.growthFactor = values.humidityCalc * humidityWeight * values.temperatureCalc * temperatureWeight * values.airQualityCalc * aqiWeight * values.sunshineCalc * sunshineWeight * values.rainfallCalc * rainfallWeight * healthFactor;        

        return values;
    }

    /// <summary>
    /// The value set here becomes the baseline that the next CalculateGrowthFactor call measures
    /// changeInHealth against.
    /// </summary>
    public static void SetCurrentHealthValue(int health)
    {
        currentHealth = health;
    }

    public static int GetCurrentHealthValue()
    {
        return currentHealth;
    }

    public static int GetChangeInHealthValue()
    {
        return changeInHealth;
    }

    public static int GetCurrentAQIValue()
    {
        return currentAQI;
    }

    // ################# Private #################

    private static double DoSineCalc(double i, double max, double timesPI, double timesSine, double plusSine, double timesAngle)
    {
        // Returns timesSine × sin(π × timesPI + (i / max) × π × timesAngle) + plusSine. For
        // example, i = max / 2 with timesPI 0 and timesAngle 1 gives timesSine + plusSine.
        double value = Math.PI * timesPI + ((i/max) * Math.PI * timesAngle);
        return timesSine * Math.Sin(value) + plusSine;
    }

    /// <summary>
    /// Copies a tree's limits over the defaults. The optimums are recomputed because they are
    /// derived from the limits, not read from the rules.
    /// </summary>
    public static void SetTreeGrowthLimits(ReadLSystemRules lsRules)
    {
        dormancyTemp = lsRules.dormancyTemp;
        minIdealTemp = lsRules.minIdealTemp;
        maxIdealTemp = lsRules.maxIdealTemp;
        wiltTemp = lsRules.wiltTemp;
        maxSunshine = lsRules.maxSunshine;
        maxIdealSunshine = lsRules.maxIdealSunshine;
        minIdealSunshine = lsRules.minIdealSunshine;
        humidity100Percent = lsRules.humidity100Percent;
        minIdealHumidity = lsRules.minIdealHumidity;
        maxIdealHumidity = lsRules.maxIdealHumidity;
        minIdealRain = lsRules.minIdealRain;
        maxIdealRain = lsRules.maxIdealRain;
        waterLogged = lsRules.waterLogged;
        optimumTemp = (minIdealTemp + wiltTemp) * 0.5f;
        optimumSunshine = (minIdealSunshine + maxIdealSunshine) * 0.5f;
        optimumHumidity = (minIdealHumidity + maxIdealHumidity) * 0.5f;
        optimumRain = (minIdealRain + maxIdealRain) * 0.5f;
    }

    /// <summary>
    /// Runs the real calculation three times on boundary inputs. The return values are dropped, but
    /// stored health, ranges, DataActions entries and tree appearance all change. The first call's
    /// temperatures of −20..0 give a midpoint of −10, which scores 0 as dormant.
    /// </summary>
    public static void TestGrowthFactor()
    {
        Debug.Log("TESTING CALCULATE GROWTH FACTOR ############################################################################################");

        CalculateGrowthFactor(crazyLowTemp, 0f, (int)(minIdealHumidity * 0.5f), (int)(minIdealHumidity), (int)goodAQI[AQIIndex], (int)moderateAQI[AQIIndex], (minIdealRain - 1f), (minIdealSunshine - 1f), 100);

        CalculateGrowthFactor(minIdealTemp, (minIdealTemp + 1f), (int)(minIdealHumidity), (int)(minIdealHumidity + 1), (int)unhealthySensitiveGroupsAQI[AQIIndex], (int)unhealthyAQI[AQIIndex], (minIdealRain + 1f), (minIdealSunshine + 1f), 100);

        CalculateGrowthFactor((minIdealTemp + 2f), (wiltTemp + 1f), (int)(minIdealHumidity + 1), (int)(maxIdealHumidity + 1f), (int)unhealthyAQI[AQIIndex], (int)veryUnhealthyAQI[AQIIndex], (maxIdealRain - 1f), (minIdealSunshine + 1f), 100);
    }


}

/// <summary>
/// Result of one CalculateGrowthFactor call: each Calc score is mostly 0..1, each Health field is
/// that score times 20, and health is their sum.
/// </summary>
public class GrowthValues
{
    public double growthFactor = 0.0;    
    public double humidityCalc = 0.0;
    public double temperatureCalc = 0.0;
    public double airQualityCalc = 0.0;
    public double sunshineCalc = 0.0;
    public double rainfallCalc = 0.0;

    public double health = 0.0;
    public double humidityHealth = 0.0;
    public double temperatureHealth = 0.0;
    public double airQualityHealth = 0.0;
    public double sunshineHealth = 0.0;
    public double rainfallHealth = 0.0;

};
