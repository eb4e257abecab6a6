/// <summary>
/// Message codes of the game-server protocol, kept as int constants so callers can switch on them.
/// They cover logins, room entry and exit, multiplayer track, mode and ready changes, game start
/// and end, rewards, records, rankings, item purchase and use, missions, friends, chat, challenges,
/// power gifts and speed-champion results. The numbers are not listed in order and have gaps, so
/// look a code up by its name, not by its position. The two negative-or-zero codes at the top
/// describe server status rather than a request.
/// </summary>
public class RushNetworkStateMID
{
	/// <summary>
	/// Negative, so it stays apart from every request code, which are all 1 or higher.
	/// </summary>
	public const int RUSHSERVER_NOTAVAILABLE = -1;
	/// <summary>
	/// Zero also lies below every request code.
	/// </summary>
	public const int RUSHSERVER_ERRORRESPONSE	= 0;
	
	//ログイン
	public const int LOGIN = 1;
	
	//チュートリアルクリアログイン
	public const int GAME_LOGIN = 2;

	//リレーログイン
	public const int RELAY_LOGIN = 3;

	//ルーム一覧検索
	public const int ROOMLIST = 11;

	//ルーム作成
	public const int ROOMCREATE = 14;

	//ルーム入室
	public const int ROOMIN = 15;

	//ルーム２度目入室
	public const int ROOMIN2 = 16;

	//ルーム退室
	public const int ROOMOUT = 17;

	//ルーム２度目退室
	public const int ROOMOUT2 = 18;

	//ホストさん変更
	public const int HOST_CHANGE = 19;

	//マルチプレイトラック変更
	public const int MULTI_CHANGE_TRACK = 21;

	//マルチプレイゲームモード変更
	public const int MULTI_CHANGE_GAMEMODE = 22;

	//マルチプレイready状態変更
	public const int MULTI_CHANGE_READY = 23;

	//ゲームスタート
	public const int GAMESTART = 24;

	//ゲーム終了
	public const int GAMEEND = 25;

	//各デジャブクリア時の報酬をもらいます
	public const int COMPENSATION = 26;

	//記録データの取得
	public const int GETRECORD = 27;

	//記録データの保存
	public const int UPDATERECORD = 28;

	//リアルタイムランキング
	public const int TOTALRANKING = 31;
	/// <summary>
	/// Comes right after TOTALRANKING; no code 33 is defined.
	/// </summary>
	public const int TRACKRANKING = 32;
	
	//アイテム購入
	public const int PURCHASEITEM = 34;

	//シングルプレイデジャブクリアランキングから更新記録を作らない時の報酬
	public const int SINGLECOMPENSATION = 41;

	//ミッションデータの保存
	public const int MISSIONDATASAVE = 42;
	/// <summary>
	/// Second mission-save code, one above MISSIONDATASAVE.
	/// </summary>
	public const int MISSIONDATASAVE2 = 43;
	
	//アイテム使用
	public const int USEITEM = 44;

	//ルッチ部屋でアイテム購入
	public const int LUCCIITEMBUY = 46;
	
	//一番遅い人にホスト警告する
	public const int HOSTWARNING = 47;
	
	//vscキャンペーン用
	public const int VSCCAMP = 48;
	
	//イベントに参加！
	public const int ATTENDEVENT = 49;
	
	//無料プレゼントをもらう処理
	public const int PRESENT = 50;
	
	//ガレージ内アイテムをくらべる
	public const int GARAGE_ITEM = 51;
	
	//シングルプレイAIゲーム終了
	public const int AIGAMEEND = 52;
	
	//シングルプレイゲーム開始
	public const int SINGLE_START = 53;
	
	//シングル終了要求
	public const int SINGLE_END = 54;
	
	//部屋準備でき〜ち
	public const int ROOM_IN_READY = 55;

	//ゲーム起動中に3Gがきれた後復帰するために
	public const int GAME_RELOGIN = 56;

	//フレンド登録
	public const int FRIEND_ADD = 57;

	//フレンド削除
	public const int FRIEND_DELETE = 58;

	//フレンドリスト送信
	public const int FRIEND_LIST = 59;

	//ライダー名変更
	public const int RIDERNAME = 60;

	//宝箱
	public const int TREASURE = 61;

	//デジャブ写真
	public const int PHOTO = 62;

	//レコメンドフレンドリスト取得
	public const int RECOMMENDFRIEND = 63;
	
	//フレンド検索
	public const int FINDFRIEND = 64;
	
	//レコメンドフレンド導入フェーズでのみ使用
	public const int RECOMFRIEND = 65;
	
	//フレンド登録
	public const int ADDFRIEND = 66;
	
	//フレンド登録
	public const int ADDFRIENDLIMIT = 67;
	
	//フレンド削除
	public const int DELETEFRIEND = 68;
	
	//ランキング情報取得
	public const int GETRANKINGINFO = 69;
	
	//カートキャラクタ変更
	public const int CHANGEKARTCHARATER = 70;

	//チャットメッセージ送信
	public const int SENDCHATMESSAGE = 71;
	
	//アイテム購入(tencent対応)
	public const int TENCENTBUYITEM = 70;

	//チャレンジ状況
	public const int VERIFYCHALLENGE = 71;

	//チャレンジ結果
	public const int CHALLENGERESULT = 72;

	// チャレンジを受けているか
	public const int CHALLENGERECOMMENDFRIEND = 73;

	//チャレンジ受信リスト
	public const int CHALLENGELIST = 74;
	//チャレンジ受信詳細
	public const int CHALLENGELISTDETAIL = 75;

	// パワー贈る
	public const int GIFTFRIENDPOWER = 76;
	// パワー受け取る
	public const int RECEIVEPOWER = 77;
	// チャレンジ受け取る
	public const int ACCEPTCHALLENGE = 78;
	// パワー購入
	public const int BUYPOWER = 79;
	// チャレンジ成功時の報酬受け取り
	public const int ACCEPTCHALLENGERESULT = 80;
	// スピードチャンピオンランキング取得
	public const int SPEEDCHAMPIONRANK = 82;
	// スピードチャンピオン結果
	public const int SPEEDCHAMPIONRESULT = 83;
	// 報酬リスト
	public const int AWARDLIST = 81;
	// フレンドランキング
	public const int SPEEDCHAMPIONFRIENDRANK = 84;
	// 自チーム土地の購入
	public const int BUYSTARTITEM = 85;
	// 自チーム土地の購入結果
	public const int BUYSTARTITEMRESULT = 86;
};
