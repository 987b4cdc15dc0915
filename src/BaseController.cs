/*
 * Base for ad network controllers. Subclasses report to AdsService only through these six events,
 * raised via the protected Call helpers. They report a fallback request when not ready, a queue
 * clear when they show, and opening and completion for audio and rewards. The virtual show and
 * cache methods give a do-nothing default for any network that does not override them.
 */
using UnityEngine;


public class BaseController : MonoBehaviour {
    public delegate void OnAdCompleteEvent(string location);
    public delegate void OnAdOpeningEvent(string location);
    public delegate void OnClearStaticQueueEvent(string location);
    public delegate void OnClearVideoQueueEvent(string location);
    public delegate void OnProcessStaticQueueEvent(string location);
    public delegate void OnProcessVideoQueueEvent(string location, bool incentivized);

    public event OnAdCompleteEvent OnAdComplete;
    public event OnAdOpeningEvent OnAdOpening;
    public event OnProcessVideoQueueEvent OnProcessVideoQueue;
    public event OnProcessStaticQueueEvent OnProcessStaticQueue;
    public event OnClearVideoQueueEvent OnClearVideoQueue;
    public event OnClearStaticQueueEvent OnClearStaticQueue;	

    /// <summary>
    /// Set by subclasses when they show an ad and read when the network's close event arrives, so
    /// only the most recent location is reported.
    /// </summary>
    protected string location;

    /// <summary>
    /// Each Call helper raises its event only when it has a subscriber, so a controller with no
    /// listeners does nothing.
    /// </summary>
    protected void CallOnClearStaticQueue(string location)
    {
        if (OnClearStaticQueue != null)
        {
            OnClearStaticQueue(location);
        }
    }

    protected void CallOnProcessStaticQueue(string location)
    {
        if (OnProcessStaticQueue != null)
        {
            OnProcessStaticQueue(location);
        }
    }

    protected void CallOnClearVideoQueue(string location)
    {
        if (OnClearVideoQueue != null)
        {
            OnClearVideoQueue(location);
        }
    }

    protected void CallOnProcessVideoQueue(string location, bool incentivized)
    {
        if (OnProcessVideoQueue != null)
        {
            OnProcessVideoQueue(location, incentivized);
        }
    }

    protected void CallOnAdComplete(string location)
    {
        if (OnAdComplete != null)
        {
            OnAdComplete(location);
        }
    }

    protected void CallOnAdOpening(string location)
    {
        if (OnAdOpening != null)
        {
            OnAdOpening(location);
        }
    }

    /// <summary>
    /// The defaults return false without raising OnProcessVideoQueue or OnProcessStaticQueue. A
    /// controller that does not override them ends AdsService's fallback chain at that point and is
    /// later asked to cache.
    /// </summary>
    public virtual bool PlayVideoWithBackup(string location, bool incentivized)
    {
        return false;
    }

    public virtual bool ShowStaticInterstitialWithBackup(string location)
    {
        return false;
    }

    public virtual bool PlayVideo(string location)
    {
        return false;
    }

    public virtual bool ShowStaticInterstitial(string location)
    {
        return false;
    }

    /// <summary>
    /// The cache defaults do nothing.
    /// </summary>
    public virtual void CacheVideo(string location)
    {
    }

    public virtual void CacheRewardVideo(string location)
    {
    }

    public virtual void CacheStaticInterstitial(string location)
    {
    }
    
}
