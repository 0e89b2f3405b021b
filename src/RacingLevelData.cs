/*
 * Per-track racing settings read through the singleton: lap count, maximum points, and when and
 * how fast points are deducted.
 */
using UnityEngine;

public class RacingLevelData : SingletonBehaviour<RacingLevelData> {

    [Header("Use only for Racing tracks!")]
    [Space(20)]
    public int Laps = 3;
    public int MaxPoints = 10000;
    public int PointDeductionStartsAtSeconds = 30;
    public int PointDeductionPerSecond = 100;
}
