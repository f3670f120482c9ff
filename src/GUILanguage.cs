/*
 * Language picker: on enable it selects the radio button for the current language, and the change
 * button switches to whichever radio is chosen if that differs from the current language.
 */
using UnityEngine;

public class GUILanguage : GUIObject
{
    public UIRadioBtn radEN;
    public UIRadioBtn radZH;
    public UIRadioBtn radZA;
    public GameObject imgTitle;
    public SimpleSprite imgBackground;

    protected override void OnEnable()
    {
        base.OnEnable();

        LanguageCode tmpCode = Language.CurrentLanguage();

        if (tmpCode == LanguageCode.ZH)
        {
            radZH.Value = true;
        }
        else if (tmpCode == LanguageCode.ZA)
        {
            radZA.Value = true;
        }
        else
        {
            radEN.Value = true;
        }

        GameUtil gameUtil = GameUtil.GetInstance();
        if (gameUtil.isIPad)
        {
            gameUtil.SetBackgroundFor43Ratio(this.imgBackground);
        }
    }

    public void btnChangeLanguage()
    {        
        audioUtil.PlayButtonClickedSound();

        LanguageCode tmpCode = Language.CurrentLanguage();
        // Checked in the order ZH, ZA, EN; choosing the language already in use does nothing.
        if (radZH.Value && tmpCode != LanguageCode.ZH)
        {
            DoSwitchLanguage(LanguageCode.ZH);
        }
        else if (radZA.Value && tmpCode != LanguageCode.ZA)
        {
            DoSwitchLanguage(LanguageCode.ZA);
        }
        else if (radEN.Value && tmpCode != LanguageCode.EN)
        {
            DoSwitchLanguage(LanguageCode.EN);
        }
    }

    private void DoSwitchLanguage(LanguageCode langCode)
    {
        Language.SwitchLanguage(langCode);
        GUIUtil.GetInstance().SwitchLanguage();
        // Re-running OnEnable reselects the radio buttons and, if this screen has been flagged as
        // changed, relabels it at once, since the screen stays active and would not otherwise be
        // re-enabled.
        OnEnable();
    }

    private void ClickBackToMainGUI()
    {
        GameUtil.GetInstance().BackToMainGUI();
    }

    protected override void UpdateLocalizedImages()
    {
        imgTitle.renderer.material.mainTexture = (Texture)Language.GetAsset("imgLanguageTitle");
    }
}
