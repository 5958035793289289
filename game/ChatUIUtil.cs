/// <summary>
/// Converts language and channel numbers between client and server. A language ordinal from 0 to 13
/// maps to server code 1 to 14, and anything else gives -1. A channel maps to channel + 1000 ×
/// (language ordinal + 1) − 1. Example: ordinal 2 with channel 5 gives 3004, and 3004 converts back
/// to 5. Server channels below 1000 pass through unchanged.
/// </summary>
internal class ChatUIUtil
{
	/// <summary>
	/// クライアントの言語をサーバーの言語コードに変換
	/// </summary>
	public static int LangCodeClientToServer(LANGUAGE_OPTION lang)
	{
		if( (int)lang < 0 || (int)lang >= 14 ){
			return -1;
		}
		return (int)lang + 1;
	}

	/// <summary>
	/// サーバーの言語コードをクライアントの言語に変換
	/// </summary>
	public static int LangCodeSeverToClient(int langCode)
	{
		if( langCode - 1 < 0 || langCode - 1 >= 14 ){
			return -1;
		}
		return langCode - 1;
	}

	/// <summary>
	/// クライアントのチャンネル番号をサーバーのチャンネル番号に変換
	/// </summary>
	public static int ChannelCodeClientToServer(LANGUAGE_OPTION cur_lang, int channelCode)
	{
		if( channelCode < 0 || channelCode > 1000 ){
			return -1;
		}
		int langCode = (int)cur_lang + 1;
		int serverCode = channelCode + 1000 * langCode - 1;
		return serverCode;
	}

	/// <summary>
	/// サーバーのチャンネル番号をクライアントのチャンネル番号に変換
	/// </summary>
	public static int ChannelCodeSeverToClient(LANGUAGE_OPTION cur_lang, int channelCode)
	{
		if( channelCode < 1000 ){
			return channelCode;
		}
		int langCode = (int)cur_lang + 1;
		int clientCode = channelCode - 1000 * langCode + 1;
		if( clientCode < 0 || clientCode > 1000 ){
			return -1;
		}
		return clientCode;
	}
}
