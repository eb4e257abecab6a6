using UnityEngine;
using System.Collections.Generic;

public class singleManager
{
    //---------------------------------
    //# Singleton Instance
    //---------------------------------
	public static singleManager instance_ = null;

	public static singleManager Instance
	{
		get
		{
			if( instance_ == null )
			{
				instance_ = new singleManager();
			}

			return instance_;
		}
	}

	public static string singleInfo = null;
    
    public void LoadResources()
    {
        if (KartManager.Instance.parameter_.gameType_ == GameType.MISSION)
        {
            string VSCharacterString = MissionAssetDefinitionManager.Instance.GetXmlData("Vs", MENUScript.getListIndex());
            if (VSCharacterString != "0")
            {
                KartManager.MAX_KART = 2;
                KartManager.PLAYER_KART_IDX = 0;
            }
            else
            {
                KartManager.MAX_KART = 6;
            }
        }
        if ((KartManager.Instance.parameter_.gameType_ == GameType.CHALLENGE) || (KartManager.Instance.parameter_.gameType_ == GameType.SPEED_CHAMPION))
        {
            KartManager.PLAYER_KART_IDX = 0; // ghost이기에 player로 등록되지 않습니다.
        }

        //----[ Set Main Data ]----

        if (KartManager.Instance.parameter_.gameType_ == GameType.MISSION)
        {
            KartManager.Instance.parameter_.track_ = (byte)KartOptions.Instance.SelectMissionTrack;
        }
        else if (KartManager.Instance.parameter_.gameMode_ == GameMode.ITEM_MODE)
        {
            KartManager.Instance.parameter_.track_ = (byte)KartOptions.Instance.SelectItemTrack;
        }
        else if (KartManager.Instance.parameter_.gameMode_ == GameMode.SPEED_MODE)
        {
            KartManager.Instance.parameter_.track_ = (byte)KartOptions.Instance.SelectSpeedTrack;
        }

        List <int>list = new List<int>();
        for (int k = 0; k < KartManager.MAX_KART; ++k)
        {
            list.Add(k);
        }
        KartManager.Instance.parameter_.startPositions_ = list;

        int num = 0;
        //----[ player kart ]----		
        for (int i = 0; i < KartManager.Instance.parameter_.kart_.Length; ++i)
        {
            KartManager.Instance.parameter_.kart_[i] = null;
        }

        if (KartManager.Instance.parameter_.gameType_ == GameType.MULTI_SINGLE)
        {
            num = KartManager.MAX_MULTIKART;
        }
        else if (KartManager.Instance.parameter_.gameType_ == GameType.CHALLENGE)
        {
            if (KartOptions.Instance.launchchallenge)
            {
                RushPacketFactory.Inst.getChallengeResultPacket.initGameData();
                num = RushPacketFactory.Inst.getChallengeResultPacket.getChallengeGroupNum();
            }
            else
            {
                num = (int)RushPacketFactory.Inst.getAcceptChallengePacket.acceptInfos.Count + 1;
            }
        }
        else if (KartManager.Instance.parameter_.gameType_ == GameType.SPEED_CHAMPION)
        {
            num = SpeedChampionGameResultPacket.SPEED_CHAMPION_MAXNUM + 1;
        }
        else
        {
            num = KartManager.MAX_KART;
        }

        string userName = KartOptions.Instance.DefaultUserName;
        userName = userName.Replace("=", "..");
        byte shadowIdx = (byte)(int.Parse(KartAssetDefinitionManager.Instance.GetXmlDataById("Shadow", KartOptions.Instance.Kart)));

        KartOptions.Instance.ReloadEquipment();

        KartManager.Instance.parameter_.kart_[KartManager.PLAYER_KART_IDX] = new KartParameter((byte)KartOptions.Instance.Kart,
            shadowIdx, (byte)KartOptions.Instance.Character, userName, PlayerType.PLAYER, string.Empty, (byte)KartOptions.Instance.ItemHand, (byte)KartOptions.Instance.ItemHead, (byte)KartOptions.Instance.ItemFace, (byte)KartOptions.Instance.ItemKart);

        KartManager.Instance.CheckDirectory();

        TrackAssetDefinition tad = (TrackAssetDefinition)TrackAssetDefinitionManager.Instance.GetAssetDefinition((int)KartManager.Instance.parameter_.track_);

        // 최대 랩 횟수 수정
        string mlap = TrackAssetDefinitionManager.Instance.GetXmlData("Maxlap", MENUScript.getListIndex());
        if ((KartManager.Instance.parameter_.gameType_ == GameType.CHALLENGE) || (KartManager.Instance.parameter_.gameType_ == GameType.SPEED_CHAMPION))
        {
            mlap = tad.MaxLap.ToString();
        }
        KartManager.Instance.parameter_.maxLap_ = int.Parse(mlap);

        KartManager.Instance.parameter_.random = Random.Range(0, 1000);
        KartManager.Instance.parameter_.newmaxLap_ = KartManager.Instance.parameter_.maxLap_ + KartManager.Instance.parameter_.random;

		byte track = KartManager.Instance.parameter_.track_;
		GameMode gameMode = KartManager.Instance.parameter_.gameMode_;
        GhostFilenameInfo ghostFilenameInfo = KartOptions.Instance.GetBestInfo(track, (int)gameMode);

        List<int> bodyList = new List<int>();

        // 고스트가 없는 경우, 최초 플레이한 경우, 꼴찌(x) 체크로 instance되는 경우
        if (ghostFilenameInfo == null)
        {
            KartAssetDefinitionManager.Instance.GetRandomAsset(1, Random.Range(1, 3), ref bodyList);
            for (int i = 0, maxKart = (num - 1) - bodyList.Count; i < maxKart; i++)
            {
                bodyList.Add(0);
            }
        }
        else
        {
            float[] medalTime;
            if (KartManager.Instance.parameter_.gameType_ == GameType.MISSION)
            {
                medalTime = tad.GetMedalTime(GameMode.MISSION_MODE);
            }
            else
            {
                medalTime = tad.GetMedalTime(gameMode);
            }
            // 금메달일 경우
            if (ghostFilenameInfo.finishTime_ <= medalTime[2])
            {
                KartAssetDefinitionManager.Instance.GetRandomAsset(3, Random.Range(3, 6), ref bodyList);
                KartAssetDefinitionManager.Instance.GetRandomAsset(2, 10, ref bodyList);
                KartAssetDefinitionManager.Instance.GetRandomAsset(2, 10, ref bodyList);
                KartAssetDefinitionManager.Instance.GetRandomAsset(2, 10, ref bodyList);
            }
            // 은메달일 경우
            else if (ghostFilenameInfo.finishTime_ <= medalTime[1])
            {
                KartAssetDefinitionManager.Instance.GetRandomAsset(2, Random.Range(3, 6), ref bodyList);
                KartAssetDefinitionManager.Instance.GetRandomAsset(1, 10, ref bodyList);
                KartAssetDefinitionManager.Instance.GetRandomAsset(1, 10, ref bodyList);
                KartAssetDefinitionManager.Instance.GetRandomAsset(1, 10, ref bodyList);
            }
            // 동메달일 경우
            else if (ghostFilenameInfo.finishTime_ <= medalTime[0])
            {
                KartAssetDefinitionManager.Instance.GetRandomAsset(2, Random.Range(0, 2), ref bodyList);
                KartAssetDefinitionManager.Instance.GetRandomAsset(1, 10, ref bodyList);
                KartAssetDefinitionManager.Instance.GetRandomAsset(1, 10, ref bodyList);
                KartAssetDefinitionManager.Instance.GetRandomAsset(1, 10, ref bodyList);
                KartAssetDefinitionManager.Instance.GetRandomAsset(1, 10, ref bodyList);
                KartAssetDefinitionManager.Instance.GetRandomAsset(1, 10, ref bodyList);
            }
            // 그 외(메달 획득 실패)
            else
            {
                KartAssetDefinitionManager.Instance.GetRandomAsset(1, Random.Range(1, 3), ref bodyList);
                for (int i = 0, maxKart = 10; i < maxKart; i++)
                {
                    bodyList.Add(0);
                }
                Debug.Log("________________KartBodySettingType : DEFAULT");
            }
        }

        // character list manage
        List<int> characterList;

        TelvimexUtil.GetRandomList(0, CharacterAssetDefinitionManager.Instance.GetAssetCount() - 1, out characterList);

        // remove player character
        characterList.Remove(CharacterAssetDefinitionManager.Instance.GetAssetIndexById(KartManager.Instance.parameter_.kart_[KartManager.PLAYER_KART_IDX].character_));

        // 미션모드(대결모드)인 경우, 전 미션에서 이긴 캐릭터는 무조건 맨 앞으로 위치한다.
        if (KartManager.Instance.parameter_.gameType_ == GameType.MISSION)
        {
            int trackIdx = KartManager.Instance.parameter_.track_;
            string vsCharacterID = MissionAssetDefinitionManager.Instance.GetXmlData("Vs", trackIdx);
            int vsCharacterIdx = CharacterAssetDefinitionManager.Instance.GetAssetIndex(vsCharacterID);
            if (vsCharacterID != "0")
            {
                characterList.Insert(0, vsCharacterIdx); // characterList에 Index가 0인 character는 없어햔다.
            }
        }

        // AI kart
        int idx = 0;
        for (int i = 0; i < num; ++i)
        {
            if (i == KartManager.PLAYER_KART_IDX)
            {
                continue;
            }

            byte kartBody = (byte)bodyList[idx];

            byte characterIdx = (byte)characterList[idx];
			characterIdx = (byte)CharacterAssetDefinitionManager.Instance.GetAssetId(characterIdx);
            ++idx;

            string name;

            // Name
            if (KartManager.Instance.parameter_.gameType_ == GameType.MULTI_SINGLE)
            {
                name = userData.Instance.mUserDataDict[i].Name;
            }
            else if (KartManager.Instance.parameter_.gameType_ == GameType.CHALLENGE)
            {
                if (KartOptions.Instance.launchchallenge)
                {
                    name = RushPacketFactory.Inst.getChallengeResultPacket.gameData[i].name;
                }
                else
                {
                    name = RushPacketFactory.Inst.getAcceptChallengePacket.acceptInfos[i-1].UserName;
                }
            }
            else if (KartManager.Instance.parameter_.gameType_ == GameType.SPEED_CHAMPION)
            {
                name = RushPacketFactory.Inst.getSpeedChampionRankingPacket.SpeedChampionRoleInfos[i - 1].name;
            }
            else
            {
                int charIdx = characterIdx;
                name = TextManager.Instance.getValue("0", charIdx, "Name");
            }

            // Body &  Char
            if (KartManager.Instance.parameter_.gameType_ == GameType.CHALLENGE)
            {
                if (KartOptions.Instance.launchchallenge)
                {
                    kartBody = (byte)RushPacketFactory.Inst.getChallengeResultPacket.gameData[i].kart;
                    characterIdx = (byte)RushPacketFactory.Inst.getChallengeResultPacket.gameData[i].character;
                }
                else
                {
                    kartBody = (byte)RushPacketFactory.Inst.getAcceptChallengePacket.acceptInfos[i-1].kart;
                    characterIdx = (byte)RushPacketFactory.Inst.getAcceptChallengePacket.acceptInfos[i-1].character;
                }
            }
            else if (KartManager.Instance.parameter_.gameType_ == GameType.SPEED_CHAMPION)
            {
                kartBody = (byte)RushPacketFactory.Inst.getSpeedChampionRankingPacket.SpeedChampionRoleInfos[i - 1].kart;
                characterIdx = (byte)RushPacketFactory.Inst.getSpeedChampionRankingPacket.SpeedChampionRoleInfos[i - 1].character;
            }

            shadowIdx = (byte)(int.Parse(KartAssetDefinitionManager.Instance.GetXmlDataById("Shadow", kartBody)));
            Debug.Log("kartbody : " + kartBody + " character : " + characterIdx + " shadowIdx : " + shadowIdx);
            // Kart
            if (KartManager.Instance.parameter_.gameType_ == GameType.CHALLENGE)
            {
                int facePartsIndex, handPartsIndex, headPartsIndex, kartPartsIndex;

                if (KartOptions.Instance.launchchallenge)
                {
                    facePartsIndex = RushPacketFactory.Inst.getChallengeResultPacket.gameData[i].itemFace;
                    handPartsIndex = RushPacketFactory.Inst.getChallengeResultPacket.gameData[i].itemHand;
                    headPartsIndex = RushPacketFactory.Inst.getChallengeResultPacket.gameData[i].itemHead;
                    kartPartsIndex = RushPacketFactory.Inst.getChallengeResultPacket.gameData[i].itemKart;
                }
                else
                {
                    facePartsIndex = RushPacketFactory.Inst.getAcceptChallengePacket.acceptInfos[i - 1].itemFace;
                    handPartsIndex = RushPacketFactory.Inst.getAcceptChallengePacket.acceptInfos[i - 1].itemHand;
                    headPartsIndex = RushPacketFactory.Inst.getAcceptChallengePacket.acceptInfos[i - 1].itemHead;
                    kartPartsIndex = RushPacketFactory.Inst.getAcceptChallengePacket.acceptInfos[i - 1].itemKart;
                }

                KartManager.Instance.parameter_.kart_[i] = new KartParameter(kartBody, shadowIdx, characterIdx, name, PlayerType.AI, string.Empty, (byte)handPartsIndex, (byte)headPartsIndex, (byte)facePartsIndex, (byte)kartPartsIndex);
            }
            else if (KartManager.Instance.parameter_.gameType_ == GameType.SPEED_CHAMPION)
            {
                KartManager.Instance.parameter_.kart_[i] = new KartParameter(kartBody, shadowIdx, characterIdx, name, PlayerType.AI, string.Empty,
                    (byte)RushPacketFactory.Inst.getSpeedChampionRankingPacket.SpeedChampionRoleInfos[i - 1].itemHand,
                    (byte)RushPacketFactory.Inst.getSpeedChampionRankingPacket.SpeedChampionRoleInfos[i - 1].itemHead,
                    (byte)RushPacketFactory.Inst.getSpeedChampionRankingPacket.SpeedChampionRoleInfos[i - 1].itemFace,
                    (byte)RushPacketFactory.Inst.getSpeedChampionRankingPacket.SpeedChampionRoleInfos[i - 1].itemKart);
            }
            else
            {
                KartManager.Instance.parameter_.kart_[i] = new KartParameter(kartBody, shadowIdx, characterIdx, name, PlayerType.AI, string.Empty, 0, 0, 0, 0);
            }
        }
        //----[ Set Resource ]----

        List<string> ABIdList = new List<string>();
        TrackAssetDefinitionManager.Instance.GetAssets(KartManager.Instance.parameter_.track_, ref ABIdList);
        for (int i = 0; i < num; ++i)
        {
            KartParameter kart = KartManager.Instance.parameter_.kart_[i];
            if (kart != null)
            {
                kart.index_ = (byte)KartAssetDefinitionManager.Instance.GetAssetIndexById(kart.body_);
                KartAssetDefinitionManager.Instance.GetAssets(kart.index_, ref ABIdList);
                CharacterAssetDefinitionManager.Instance.GetAssetsById(kart.character_, ref ABIdList);

                if (iOSUtil.bItemAttachTest
#if UNITY_ANDROID
                    && iOSUtil.isAmazon()
#endif
                    )
                {
                    if (i == KartManager.PLAYER_KART_IDX || KartManager.Instance.parameter_.gameType_ == GameType.CHALLENGE || KartManager.Instance.parameter_.gameType_ == GameType.SPEED_CHAMPION)
                    {
                        if (kart.itemHand_ > -1 && kart.itemHand_ != 255)
                        {
                            ItemAssetDefinitionManager.Instance.GetAssetsById(kart.itemHand_, ref ABIdList);
                        }
                        if (kart.itemHead_ > -1 && kart.itemHead_ != 255)
                        {
                            ItemAssetDefinitionManager.Instance.GetAssetsById(kart.itemHead_, ref ABIdList);
                        }
                        if (kart.itemFace_ > -1 && kart.itemFace_ != 255)
                        {
                            ItemAssetDefinitionManager.Instance.GetAssetsById(kart.itemFace_, ref ABIdList);
                        }
                        if (kart.itemKart_ > -1 && kart.itemKart_ != 255)
                        {
                            ItemAssetDefinitionManager.Instance.GetAssetsById(kart.itemKart_, ref ABIdList);
                        }
                    }
                }
            }
        }

        foreach (string id in ABIdList)
        {
            ResourceLoader.Instance.RequestAssetBundle(id);
        }

        //----[ Debuging for resource ]------------
        if (Debug.isDebugBuild)
        {
            string s = string.Empty;
            foreach (string name in ABIdList)
            {
                s += name + "\n";
            }
            Debug.Log("### LOAD RESOURCE ###" + "\n" + s);
        }
        //-----------------------------
    }
}
