/*
 * Keeps a server-based clock in Unix seconds that advances with the device clock. setTime stores
 * the server seconds and the current system ticks. Each Update adds one second once a full second
 * of system time has built up, carrying the remainder forward, and it also keeps a tick count that
 * follows system time exactly. The date and time-of-day properties read the seconds minus a fixed
 * 5 s offset and shift them by 9 hours. Backward jumps go to errorNotifer_, which logs by default
 * and can take more handlers.
 */
using System;
using System.Diagnostics;
using UnityEngine;


/// <summary>
/// 時刻の取得
/// </summary>
public class ClockTimer : MonoBehaviour
{
    public delegate void ErrorNotifer( string api, string error );
    /// <summary>
    /// Measures frames per second over windows of at least INTERVAL seconds of real time. It also
    /// derives the lowest and highest rates from the slowest and fastest frame in each window.
    /// </summary>
    private class FpsChecker
    {
        const float INTERVAL = 1.0f; // [sec]
        
        public FpsChecker()
        {
            oldIntervalTime_ = Time.realtimeSinceStartup;
        }
        
        #region Properties
        
        /// <summary>
        /// 現在のFPS
        /// </summary>
        public float Fps { get; private set; }

        /// <summary>
        /// FPS の最小値
        /// </summary>
        public float FpsMin { get; private set; }

        /// <summary>
        /// FPS の最大値
        /// </summary>
        public float FpsMax { get; private set; }
        
        #endregion

        #region Methods

        public void Update()
        {
            ++frame_;

            float time = Time.realtimeSinceStartup;

            float intervalTime = (time - oldIntervalTime_);
            // oldFrameTime_ starts at 0, so the first delta is the whole time since startup.
            float deltaTime = time - oldFrameTime_;  // 前回フレーム時間との差

            oldFrameTime_ = time;
            deltaTimeMin_ = Mathf.Min( deltaTimeMin_, deltaTime );
            deltaTimeMax_ = Mathf.Max( deltaTimeMax_, deltaTime );

            if ( INTERVAL <= intervalTime )
            {
                // Example: 58 frames over 1.02 s give Fps about 56.9, and a slowest frame of 0.025
                // s gives FpsMin 40.
                Fps = frame_ / intervalTime;
                FpsMin = 1.0f / deltaTimeMax_;
                FpsMax = 1.0f / deltaTimeMin_;
                oldIntervalTime_ = time;
                frame_ = 0;

                // Reset to the extremes so the next frame's delta replaces both.
                deltaTimeMax_ = float.MinValue;
                deltaTimeMin_ = float.MaxValue;
            }
        }

        #endregion

        #region Members

        private float oldIntervalTime_;
        private int   frame_;
        private float oldFrameTime_;
        private float deltaTimeMin_ = float.MaxValue;
        private float deltaTimeMax_ = float.MinValue;

        #endregion
    }

    private static void onError( string api, string error )
    {
        UnityEngine.Debug.LogError( "ERROR: ClockTimer Clock is broken:" + error );
    }

    /// <summary>
    /// エラー通知の登録
    /// </summary>
    public void addErrorNotifer( ErrorNotifer errorNotifer )
    {
        // Adds to onError rather than replacing it, so errors are still logged.
        errorNotifer_ += errorNotifer;
    }


    private void Awake()
    {
        Sec = ClockTimer.getUnixTime( DateTime.Now );
    }


    #region Proeprties

    /// <summary>
    /// サーバー時刻の数値を直接セットする
    /// </summary>
    public void setTime( long value )
    {
        // value is in seconds, at 10,000,000 ticks per second: 1,000 s becomes 10,000,000,000
        // ticks.
        absoluteTick_   = value * TimeSpan.TicksPerSecond;
        absoluteTime_   = value;
        // Both markers restart at the current system time, so Update measures elapsed time from
        // this call.
        lastTick_ = lastTime_ = System.DateTime.Now.Ticks;

        isValid_ = true;
    }

    /// <summary>
    /// サーバー時刻
    /// </summary>
    public double FSec
    {
        get { return absoluteTime_ - offsetTime_; }
    }

    /// <summary>
    /// サーバー時刻
    /// </summary>
    public long Sec
    {
        get { return (long)System.Math.Truncate( absoluteTime_ - offsetTime_ ); }
        set{}
    }

    /// <summary>
    /// サーバー時刻
    /// </summary>
    public DateTime Date
    {
        get { return unixEpoch_g.AddSeconds( Sec ); }
    }

    /// <summary>
    /// サーバーから取得した絶対時間
    /// サーバー時間の補正を行わない
    /// 処理時間差分を吸収する
    /// </summary>
    public long AbsoluteTick
    {
        get { return absoluteTick_; }
    }

    public long Ticks
    {
        // Adding 9 hours shifts the clock face, but the DateTimeKind stays Utc.
        get { return Date.AddHours(9).Ticks; }
    }

    /// <summary>
    /// 時刻
    /// 
    /// ゲーム時刻がJSTなので暫定対応
    /// </summary>
    public int Hour
    {
        get { return Date.AddHours( 9 ).Hour; }
    }

    public int Day
    {
        get { return Date.AddHours( 9 ).Day; }
    }

    public int Month
    {
        get { return Date.AddHours( 9 ).Month; }
    }

    /// <summary>
    /// 有効性を示すフラグ。
    /// 
    /// タイマーの有効無効をセットする
    /// </summary>
    public bool IsValid
    {
        get { return isValid_; }
        set { isValid_ = value; }
    }

    /// <summary>
    /// デバック描画するかどうか
    /// </summary>
    public bool IsDebugDraw
    {
        get { return isDebugDraw_; }
        set { isDebugDraw_ = value; }
    }

    #endregion


    #region Common

    void Update()
    {
        if ( !isValid_ ) { return; }

        // DateTime.Now is local time, so a time-zone or daylight-saving change shows up here as a
        // jump.
        long systemTick = System.DateTime.Now.Ticks;          // 現在システムの時間
        long absoluteDeltaTick = systemTick - lastTime_;

        // absoluteTick_ follows system time frame by frame, while absoluteTime_ moves only in
        // whole seconds.
        absoluteTick_ += (systemTick - lastTick_);
        lastTick_ = systemTick;

        // one sec later...
        if ( absoluteDeltaTick >= TimeSpan.TicksPerSecond )
        {
            ++absoluteTime_;

            if ( 0 != lastTime_ )
            {
                // The excess over one second is kept. Example: a delta of 1.3 s sets lastTime_ 0.3
                // s back, so the next second is counted 0.7 s later. After a gap of several
                // seconds, one second is added per Update until the clock catches up.
                lastTime_ = systemTick - (absoluteDeltaTick - TimeSpan.TicksPerSecond);
            }
            else
            {
                // lastTime_ of 0 means setTime has not been called, so counting starts from now.
                lastTime_ = systemTick;
            }
        }
        else if ( 0 > absoluteDeltaTick )
        {
            // The system clock went back, and absoluteTime_ holds still until system time is again
            // a second past lastTime_.
            errorNotifer_( string.Empty, "Rewind " + absoluteDeltaTick );
        }
        else if ( OVERFLOW_LIMIT < absoluteDeltaTick )
        {
            errorNotifer_( string.Empty, "Only future "  + absoluteDeltaTick );
        }
    }
    #endregion


    #region Static Methods

    /// <summary>
    /// yyyy-MM-dd HH:mm:ss形式（JST）に変換する
    /// </summary>
    public static string formatForDebug( DateTime dateTime )
    {
        // Converted to UTC first, so local and UTC inputs format alike; Unspecified is treated as
        // local by ToUniversalTime.
        DateTime time = dateTime.ToUniversalTime();
        return time.AddHours( 9 ).ToString( "yyyy-MM-dd HH:mm:ss" );
    }
    
    /// <summary>
    /// DateTimeからUnixTimeを取得する
    /// </summary>
    public static long getUnixTime( DateTime targetTime )
    {
        targetTime = targetTime.ToUniversalTime();
        // The cast truncates to whole seconds: 1.9 s after the epoch gives 1.
        return (long)( targetTime - unixEpoch_g ).TotalSeconds;
    }
    
    /// <summary>
    /// UnixTimeからDateTimeの取得
    /// </summary>
    public static DateTime getDateTimeByUnixTime( long unixTime )
    {
        return unixEpoch_g.AddSeconds( (double)unixTime );
    }

    #endregion



    #region Member Variables

    const double offsetTime_ = 5.0;     // サーバーの応答処理、通信時間 5[sec]
    /// <summary>
    /// Counted in 100 ns ticks, so 6,000,000,000 ticks is 600 s.
    /// </summary>
    const long OVERFLOW_LIMIT = 6000000000; //10 min

    // クライアント管理の時刻情報
    private double  absoluteTime_;
    /// <summary>
    /// Set by setTime and advanced by Update; the 5 s offset is not subtracted from it.
    /// </summary>
    private long    absoluteTick_;

    /// <summary>
    /// System ticks at the last counted second boundary; 0 until setTime or the first Update.
    /// </summary>
    private long    lastTime_;
    /// <summary>
    /// System ticks at the previous Update, for the per-frame tick sum.
    /// </summary>
    private long    lastTick_;
    private ErrorNotifer errorNotifer_ = onError;   // error通知

    private bool    isValid_ = true;
    private bool    isDebugDraw_ = true;

    public static DateTime unixEpoch_g = new DateTime( 1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc );

    #endregion


    #region Methods

    public long NonOffsetSec
    {
        // Whole seconds without the 5 s offset, so it runs 5 s ahead of Sec.
        get { return (long)System.Math.Truncate( absoluteTime_ ); }
    }

    public DateTime NonOffsetDate
    {
        get { return unixEpoch_g.AddSeconds( NonOffsetSec ); }
    }
    #endregion
}
