/*
 * Base for the screens here: Awake registers each screen with GUIUtil and fetches the shared audio
 * helper, and Start applies the localized images. A language change is only flagged; the next
 * OnEnable then relabels all child texts and reloads the images.
 */
using UnityEngine;

public class GUIObject : MonoBehaviour
{
    bool changedLanguage;

    protected GUIUtil guiUtil;
    protected AudioUtil audioUtil;

    protected virtual void Awake()
    {
        this.guiUtil = GUIUtil.GetInstance();
        this.audioUtil = AudioUtil.GetInstance();
        guiUtil.RegisterGUIObject(this);
    }

    /// <summary>
    /// Overrides must call this so that a pending language change is applied.
    /// </summary>
    protected virtual void OnEnable()
    {
        if (this.changedLanguage)
        {
            SwitchLanguage();
        }
    }

    protected virtual void Start()
    {
        this.UpdateLocalizedImages();
    }

    public void NotifyLanguageChanged()
    {
        changedLanguage = true;
    }

    protected virtual void SwitchLanguage()
    {
        // Cleared first so the switch runs once per notification.
        changedLanguage = false;

        SpriteText[] txtComponents = GetComponentsInChildren<SpriteText>();
        if (txtComponents != null && txtComponents.Length > 0)
        {
            foreach (var txt in txtComponents)
            {
                txt.LanguageChanged();
            }
        }

        UpdateLocalizedImages();
    }

    protected virtual void UpdateLocalizedImages()
    {
        
    }
}
