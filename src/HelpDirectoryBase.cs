/*
 * Fields shared by main and sub help entries: a title and a text, each with a language id, plus a
 * country filter, a player rank limit and a dialog type. Each public property reads or writes one
 * m_ field directly.
 */
using System;

[Serializable]
public class HelpDirectoryBase
{
	/// <summary>
	/// m_countryId is stored as a plain int. The members of this enum have the values 0, 1 and 2.
	/// </summary>
	public enum CountryId
	{
		All,
		JP,
		Global
	}

	public enum DialogType
	{
		Help,
		Description
	}

	public int m_countryId;

	public int m_LimitedPlayerRank;

	public HelpDirectoryBase.DialogType m_useDialogType;

	public string m_title = "NoTitle";

	public string m_titleLangId = "NoTitle";

	public string m_text = "NoText";

	public string m_textLangId = "NoText";

	/// <summary>
	/// Sets the same defaults as the field initializers: "NoTitle" and "NoText" placeholders,
	/// country 0, rank 0 and the Help dialog.
	/// </summary>
	public HelpDirectoryBase()
	{
		this.m_title = "NoTitle";
		this.m_titleLangId = "NoTitle";
		this.m_text = "NoText";
		this.m_textLangId = "NoText";
		this.m_countryId = 0;
		this.m_LimitedPlayerRank = 0;
		this.m_useDialogType = HelpDirectoryBase.DialogType.Help;
	}

	public string Title
	{
		get
		{
			return this.m_title;
		}
		set
		{
			this.m_title = value;
		}
	}

	public string TitleLangId
	{
		get
		{
			return this.m_titleLangId;
		}
		set
		{
			this.m_titleLangId = value;
		}
	}

	public string Text
	{
		get
		{
			return this.m_text;
		}
		set
		{
			this.m_text = value;
		}
	}

	/// <summary>
	/// Wraps m_textLangId, the language id of the body text, not of the title.
	/// </summary>
	public string LangId
	{
		get
		{
			return this.m_textLangId;
		}
		set
		{
			this.m_textLangId = value;
		}
	}

	public int CountryID
	{
		get
		{
			return this.m_countryId;
		}
		set
		{
			this.m_countryId = value;
		}
	}

	public int LimitedPlayerRank
	{
		get
		{
			return this.m_LimitedPlayerRank;
		}
		set
		{
			this.m_LimitedPlayerRank = value;
		}
	}

	public HelpDirectoryBase.DialogType UseDialogType
	{
		get
		{
			return this.m_useDialogType;
		}
		set
		{
			this.m_useDialogType = value;
		}
	}
}
