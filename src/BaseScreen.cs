/*
 * Base for screens: Init disables the component, Activate enables it, and DeActivate also hides
 * its game object. WillActivate and RefreshValues are empty hooks, and PlayClip forwards to
 * AudioManager.
 */
using UnityEngine;

public class BaseScreen : MonoBehaviour {

    public virtual void Init()
    {
        this.enabled = false;
    }

    public virtual void Activate()
    {
        this.enabled = true;
    }

    public virtual void WillActivate()
    {

    }

    void OnEnable()
    {
        
    }
    void OnDisable()
    {
       
    }

    public virtual void DeActivate()
    {
        this.gameObject.SetActive(false);
        this.enabled = false;
    }

    protected void PlayClip(string clip)
    {
        AudioManager.PlayClip(clip);
    }

    public virtual void RefreshValues()
    {
        //Nothing to do, must implemented
    }
}
