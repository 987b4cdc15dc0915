/*
 * Shows a rating dialog whose lifecycle overrides only forward to BaseScreen. WriteAReview opens
 * the store page for this app's identifier, closes the dialog and saves appRater.rated as true in
 * the game configuration.
 */
using UnityEngine;

public class AppRaterScreen : BaseScreen
{

    public override void Activate()
    {
        base.Activate();
    }

    public override void DeActivate()
    {
        base.DeActivate();
    }

    public override void Init()
    {
        base.Init();
    }

    public override void RefreshValues()
    {
        base.RefreshValues();
    }

    public override void WillActivate()
    {
        base.WillActivate();
    }

    public void Close()
    {
        ScreenManager.HideDialog(gameObject);

    }

    public void WriteAReview()
    {
        Application.OpenURL("market://details?id=" +
           UnityEngine.Application.identifier);
        ScreenManager.HideDialog(gameObject);
        GameConfiguration gameConfiguration = GameUtility.GetGameConfiguration();
        gameConfiguration.appRater.rated = true;
        GameUtility.Save(gameConfiguration);
    }


}
