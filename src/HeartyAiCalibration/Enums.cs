/*
 * Enumerations for the settings that CData loads: how the calibration picture moves, how many
 * inner and edge points are laid out, and how long positioning waits.
 */
namespace HeartyAiCalibration
{
    //ポイント移動種類
    public enum E_MoveKind
    {
        zoom,
        rotate,
        both,
    }

    //中点キャリブレーションポイント数
    public enum E_InnerPoint
    {
        Point5,
        Point9,
        Point13,
        Point25,
    }

    //周辺キャリブレーションポイント
    public enum E_EdgePoint
    {
        none,
        corner,
        LR3,
        LR5,
        LR7,
        TB3,
        TB5,
        TB7,
        both3,
        both5,
        both7,
    }

    //ユーザーからの入力があるまでの待ち時間
    public enum E_StarTiming
    {
        after_10Second,
        after_30Second,
        after_1Minute,
        after_2Minute,
        /// <summary>
        /// Loads as NextTick 0, so no countdown runs; not_wait loads as -1.
        /// </summary>
        after_click,
        not_wait,
    }
}
