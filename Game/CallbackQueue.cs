/*
 * Runs queued callbacks from Update in first-in, first-out order, at most maxRequestPerFrame_ per
 * frame, while the queue is running; stop pauses delivery without dropping anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CallbackQueue : MonoBehaviour
{
    public delegate void Callback();

    const int MAX_REQUEST = 100;
    const int MAX_REQUEST_PER_FRAME = 10;

    private Queue requests_ = new Queue();
    private int maxRequestPerFrame_ = MAX_REQUEST_PER_FRAME;
    private bool isRunning_ = true;

    // Use this for initialization
    void Start ()
    {
        play();
    }
	
    // Update is called once per frame
    void Update ()
    {
        if ( !IsRuuning )
        {
            return;
        }

        // Example: with 25 queued and a limit of 10, this runs 10 now, 10 next frame, then 5.
        // requestNum is fixed before the loop, so callbacks added during it wait for a later
        // frame. A limit of 0 or below runs nothing.
        int requestNum = Mathf.Min( requests_.Count, maxRequestPerFrame_ );
        if ( 0 != requestNum )
        {
            for ( int i=0; i<requestNum; ++i )
            {
                Callback callback = (Callback) requests_.Dequeue();
                callback();
            }
        }
    }

    // queue に callback を追加する
    public void add( Callback func )
    {
        requests_.Enqueue( func );
    }

    // リクエストリストをクリアする
    public void dropAllRequests()
    {
        requests_.Clear();
    }
    
    // キューの再生
    public void play()
    {
        isRunning_ = true;
    }

    // キューの停止
    public void stop()
    {
        isRunning_ = false;
    }

    // キューが動いているかどうか
    public bool IsRuuning
    {
        get { return isRunning_; }
    }

    
    // キューの数
    public int Count
    {
        get { return requests_.Count; }
    }

    // 一回の更新で処理する値を設定する
    public int MaxRequestPerFrame
    {
        get { return maxRequestPerFrame_; }
        set { maxRequestPerFrame_ = value; }
    }

}
