namespace Web
{
	// サーバーからの結果コード (CommonResultData.result)
	public enum ResultCode
	{
		NORMAL,			// 正常
		ERROR_API,		// API エラー
		MAINTENANCE,	// メンテナンス中
		RESTART,		// 再起動が必要
		USER_ERROR,		// ユーザーエラー
		RETRY_ERROR,	// リトライエラー
		SERVER_MSG,		// サーバーからのメッセージ
	}
}
