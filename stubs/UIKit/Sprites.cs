// Stand-in for the UI kit's sprites, texts and buttons (SpriteRoot, SimpleSprite, SpriteText,
// UIButton, UIStateToggleBtn, UIRadioBtn, UIBtnWWW). A tap on a button is the host calling the
// button's method by name on its screen, as the kit's buttons do with SendMessage.
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public float width;
	public float height;
	public Color color = Color.white;
	bool hidden;

	public Color Color
	{
		get { return color; }
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetSize(float width, float height)
	{
		this.width = width;
		this.height = height;
	}

	public void Hide(bool hide)
	{
		hidden = hide;
	}

	public bool IsHidden()
	{
		return hidden;
	}
}

public class SimpleSprite : SpriteRoot
{
}

public class UIButton : SpriteRoot
{
}

public class UIBtnWWW : UIButton
{
}

public class UIStateToggleBtn : SpriteRoot
{
	int state;

	public int StateNum
	{
		get { return state; }
	}

	public void SetState(int s)
	{
		state = s;
	}

	public void SetToggleState(int s)
	{
		state = s;
	}
}

/// <summary>Radio buttons whose objects share a parent form one group: one of them is chosen.</summary>
public class UIRadioBtn : SpriteRoot
{
	bool value;

	public bool Value
	{
		get { return value; }
		set
		{
			this.value = value;
			if (value && transform.parent != null)
			{
				for (int i = 0; i < transform.parent.childCount; i++)
				{
					UIRadioBtn other = transform.parent.GetChild(i).GetComponent<UIRadioBtn>();
					if (other != null && other != this)
						other.value = false;
				}
			}
		}
	}
}

/// <summary>TextName is the localisation key that LanguageChanged reads the text through.</summary>
public class SpriteText : MonoBehaviour
{
	string text = string.Empty;
	bool hidden;

	public string TextName = string.Empty;
	public Color color = Color.white;

	public string Text
	{
		get { return text; }
		set { text = value ?? string.Empty; }
	}

	public void Hide(bool hide)
	{
		hidden = hide;
	}

	public bool IsHidden()
	{
		return hidden;
	}

	public void LanguageChanged()
	{
		if (!string.IsNullOrEmpty(TextName))
			Text = Language.Get(TextName);
	}
}
