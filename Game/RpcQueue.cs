using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs web API jobs one after another on the main thread: a job gets the Client once the requests
/// of the jobs before it have been answered.
/// </summary>
public class RpcQueue : MonoBehaviour
{
    private readonly Queue<Action<object>> jobs_ = new Queue<Action<object>>();

    private WebApi.Client client_;

    public void sequential(Action<object> job)
    {
        this.jobs_.Enqueue(job);
    }

    private void Update()
    {
        if (null == this.client_)
        {
            this.client_ = new WebApi.Client(this);
        }
        while (0 < this.jobs_.Count && 0 == this.client_.Running)
        {
            this.jobs_.Dequeue()(this.client_);
        }
    }
}
