/*
 * Holds one player's match state and shares it over Photon. The owning client fills the stats from
 * its own game data each frame, OnPhotonSerializeView streams them together with set, tiebreak and
 * point scores, and every copy writes its values into MultiplayerManager's per-player arrays at
 * the slot for id. The same object can stand in for a computer player: AILOOP picks six distinct
 * tactic cards, throws them one at a time on random timers, then destroys the object over the
 * network.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

[RequireComponent(typeof(PhotonView))]
public class MatchData : Photon.MonoBehaviour
{
	public static MatchData instance;

	public float tennisLevel;
	public float bonusMatch;
	public float bonusEffectTactic;
	public float finalSetBonus;

	public float tiebreakBonus;
	public float energy;

	public float meBonusTennisLevel;
	public float opSubtractTennisLevel;

	public bool isMaxEnergy;

	/// <summary>
	/// Both id and team stay at -1 until assigned. Update copies team into the player list only
	/// once both are set.
	/// </summary>
	public int id = -1;
	public int team = -1;
	//Score

	public int p1s1;
	public int p1s2;
	public int p1s3;
	public int p1s4;
	public int p1s5;

	public int p2s1;
	public int p2s2;
	public int p2s3;
	public int p2s4;
	public int p2s5;

	//Tiebreak

	public int p1t1;
	public int p1t2;
	public int p1t3;
	public int p1t4;
	public int p1t5;

	public int p2t1;
	public int p2t2;
	public int p2t3;
	public int p2t4;
	public int p2t5;

	public int currentSet;

	public int p1Set;
	public int p2Set;

	public int p1Point;
	public int p2Point;

	//Tie
	public bool isS1Tie;
	public bool isS2Tie;
	public bool isS3Tie;
	public bool isS4Tie;
	public bool isS5Tie;

	public bool isOnTieBreak;

	//Tactic effect
	public float p1AmountEffect;
	public float p2AmountEffect;

	public int whoServe;

	//////////////////// For AI:

	public bool amIHost;
	public bool isAI;
	/// <summary>
	/// Holds the cards the AI will throw, in throw order. AILOOP removes them from the front.
	/// </summary>
	public LinkedList<int> aiSetCard;
	int nr;
	/// <summary>
	/// Picks a card index in [begin, end) treated as blocks of 24, where count is the number of
	/// whole blocks. Within a block, type selects offsets type*7 to type*7+6, and offsets 21 to 23
	/// come up with a 10% chance instead. Example: type 1, begin 48, end 96 gives count 2, so the
	/// card is 55 to 61 or 79 to 85.
	/// </summary>
	public int TypedCardInRange(int type, int begin, int end)
	{
		int count = (end - begin) / 24;
		UnityEngine.Random.seed++;
		if (UnityEngine.Random.Range(0f, 1f) < 0.1f)
		{
			return begin + UnityEngine.Random.Range(0, 3) + 21 + UnityEngine.Random.Range(0, count) * 24;
		}
		return begin + UnityEngine.Random.Range(0, 7) + type * 7 + UnityEngine.Random.Range(0, count) * 24;

	}
	public System.Collections.IEnumerator AILOOP(int id, int t)
	{
		nr = 6;
		// Integer Range excludes its maximum, so the first throw comes 2 to 7 seconds into play.
		float time = UnityEngine.Random.Range(2, 8);
		int begin = GameManager.instance.MinTie(tennisLevel);
		int end = GameManager.instance.MaxTie(tennisLevel);
		// The range is widened to at least one block of 24 and then clamped into the tactics
		// array. For example, with 120 tactics, begin 110 and end 115 become begin 96 and end 120.
		if (begin > end - 24)
		{
			end = begin + 24;
		}
		if (begin > Generation.instance.tactics.Length - 24)
		{
			begin = Generation.instance.tactics.Length - 24;
		}
		if (end > Generation.instance.tactics.Length)
		{
			end = Generation.instance.tactics.Length;
		}
		// Energy drains at this rate per second of play, so 60 seconds at 0.2 costs 12 points.
		float speedDrainEnergy = UnityEngine.Random.Range(0.1f, 0.25f);


		aiSetCard = new LinkedList<int>();
		int type = UnityEngine.Random.Range(0, 3);

		// The base type is random. It is forced to 1 when matchPvp is at least 1. Otherwise, after
		// a PvP loss streak, it is taken from the first desk tactic that is not -1, by its
		// position in a block of 24: 0 to 6 gives 1, 7 to 13 gives 2, and the rest gives 0. For
		// example, card 30 has remainder 6 and gives 1.
		if (GameManager.instance.gameData.matchPvp >= 1)
		{
			type = 1;
		}
		else if (GameManager.instance.gameData.pvpLostStreak >= 1)
		{
			int idcard = -1;
			for (int i = 0; i < GameManager.instance.gameData.deskTactics.Length; i++)
			{
				if (GameManager.instance.gameData.deskTactics[i] != -1)
				{
					idcard = GameManager.instance.gameData.deskTactics[i];
					break;
				}
			}
			if (idcard != -1)
			{
				if (idcard % 24 < 7)
				{
					type = 1;
				}
				else if (idcard % 24 < 14)
				{
					type = 2;
				}
				else
				{
					type = 0;
				}
			}
		}
		UnityEngine.Random.seed++;
		var isFixType = false;
		// With a 30% chance the type is redrawn for every card, including redraws after a
		// duplicate, instead of all six sharing one type.
		if (UnityEngine.Random.Range(0f, 1f) < 0.3f)
		{
			isFixType = true;
		}
		for (int i = 0; i < 6; i++)
		{

			int x = UnityEngine.Random.seed;
			UnityEngine.Random.seed = x + 1;
			UnityEngine.Random.seed = x;
			int card = 0;
			if (isFixType)
			{
				type = UnityEngine.Random.Range(0, 3);
			}
			card = TypedCardInRange(type, begin, end);
			// Any card already chosen is drawn again, so the six cards are distinct.
			while (aiSetCard.Contains(card))
			{
				UnityEngine.Random.seed++;
				if (isFixType)
				{
					type = UnityEngine.Random.Range(0, 3);
				}
				card = TypedCardInRange(type, begin, end);
			}
			aiSetCard.AddLast(card);
		}
		float timeChat = UnityEngine.Random.Range(0, 60);
		while (true)
		{
			yield return null;
			if (GameManager.instance.gameState == GameState.Playing)
			{
				// Timers and energy advance only while Playing and past the opening, though the
				// chat and throw checks below run every frame.
				if (GamePlayController.instance.isJustStarting)
				{
					continue;
				}
				time -= Time.deltaTime;
				timeChat -= Time.deltaTime;
				energy -= Time.deltaTime * speedDrainEnergy;
			}
			if (timeChat <= 0)
			{
				MultiplayerManager.instance.AiSendIcon(UnityEngine.Random.Range(0, 12), id);
				// After the first chat icon, which comes 0 to 59 seconds in, later icons come
				// every 10 to 19 seconds.
				timeChat = UnityEngine.Random.Range(10, 20);
			}
			if (time <= 0 && aiSetCard.Count > 0)
			{
				int card = aiSetCard.First.Value;

				MultiplayerManager.instance.CallRPCRpcAIThrow(card, true, t, id);
				// Later throws come every 4 or 5 seconds.
				time = UnityEngine.Random.Range(4, 6);
				aiSetCard.RemoveFirst();
				if (aiSetCard.Count == 0)
				{
					// The loop ends right after the sixth throw, so that throw skips the log
					// below.
					break;
				}
				Debug.Log("AI THROW");
			}
			if (GameManager.instance.gameState == GameState.Win || GameManager.instance.gameState == GameState.Lose)
			{
				break;
			}
		}
		Debug.Log("AI End");
		// The AI object is removed on all clients once its cards run out or the match is won or
		// lost.
		PhotonNetwork.Destroy(gameObject);
	}

	void Update()
	{
		if (id != -1 && team != -1)
		{
			//WARNNING :Dont change master 
			if (PhotonNetwork.isMasterClient)
			{
				// Only the master client writes team into the shared player list, at the slot
				// found for id.
				int index = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(id);
				MultiplayerManager.instance.playersOnlineObject.playersInfos[index].team = team;
			}
		}
		// Outside Playing, no stats are refreshed or copied into MultiplayerManager.
		if (GameManager.instance.gameState != GameState.Playing)
		{
			return;
		}


		if (!isAI)
		{
			if (GetComponent<PhotonView>().isMine)
			{


				// Tennis level is the rating cut by 10% when energy is from 10 up to 40, and by
				// 40% when it is below 10. For example, rating 50 gives 45 with energy 20 and 30
				// with energy 5.
				tennisLevel = GameManager.instance.GetRating() -
							  ((GameManager.instance.gameData.energy < 40 && GameManager.instance.gameData.energy >= 10) ? 1 : 0) * GameManager.instance.GetRating() * 0.1f -
							  (GameManager.instance.gameData.energy < 10 ? 1 : 0) * GameManager.instance.GetRating() * 0.4f;
				bonusMatch = GameManager.instance.gameData.bonusMatch;
				bonusEffectTactic = GameManager.instance.gameData.bonusEffectTactic;
				finalSetBonus = GameManager.instance.gameData.bonusFinalSet;
				tiebreakBonus = GameManager.instance.gameData.bonusTiebreak;
				energy = GameManager.instance.gameData.energy;
				meBonusTennisLevel = ActiveTacticController.instance.amountMeEffect;
				opSubtractTennisLevel = ActiveTacticController.instance.amountOpEffect;
				isMaxEnergy = GameManager.instance.gameData.maxEnergy >= 1;
				amIHost = MultiplayerManager.instance.amITheOneToCalculate;
			}
		}
		// Every copy, owned or received, writes its values into the per-player arrays at this
		// player's slot, so received values from remote players land there as well.
		int index2 = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(id);
		MultiplayerManager.instance.playersTennisLevel[index2] = this.tennisLevel;
		MultiplayerManager.instance.playersBonusMatch[index2] = bonusMatch;
		MultiplayerManager.instance.playersBonusEffectTactic[index2] = bonusEffectTactic;
		MultiplayerManager.instance.playersBonusTiebreak[index2] = tiebreakBonus;
		MultiplayerManager.instance.playersBonusFinalSet[index2] = finalSetBonus;
		MultiplayerManager.instance.playersEnergy[index2] = energy;
		MultiplayerManager.instance.teamPlayers[index2] = team;
		MultiplayerManager.instance.playersMeBonusTennisLevel[index2] = meBonusTennisLevel;
		MultiplayerManager.instance.playersOpponentSubtractTenisLevel[index2] = opSubtractTennisLevel;
		MultiplayerManager.instance.playersIsMaxEnergy[index2] = isMaxEnergy;
		if (isAI)
		{
			if (GetComponent<PhotonView>().isMine)
			{
				// The AI's energy penalty is applied only to the array entry and never to the
				// tennisLevel field, so it does not compound frame after frame.
				if (energy < 0) energy = 0;
				MultiplayerManager.instance.playersTennisLevel[index2] = tennisLevel -
							  ((energy < 40 && energy >= 10) ? 1 : 0) * tennisLevel * 0.1f -
							  (energy < 10 ? 1 : 0) * tennisLevel * 0.4f;
			}
		}
	}
	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		// For an AI object, none of the host hand-over, slot release or pair reset below takes
		// place.
		if (isAI)
		{
			return;
		}
		// A host that leaves passes hosting on by its id before its slot is freed.
		if (amIHost)
		{
			MultiplayerManager.instance.ChangeHost(id);
		}
		MultiplayerManager.instance.playersOnlineObject.available[MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(id)] = true;
		if (MultiplayerManager.instance.is2vs2)
		{
			DoubleVSDoubleController.instance.doubleOnlineObject.pairs[DoubleVSDoubleController.instance.PairOfMineId(id)].status = PairStatus.notEstablished;
		}
	}

	public void Start()
	{

	}
	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		// Values are read back in exactly the order they are written. Adding, removing or
		// reordering a field on one side only shifts every value after it.
		if (stream.isWriting)
		{
			stream.SendNext(id);
			stream.SendNext(team);
			stream.SendNext(tennisLevel);
			stream.SendNext(bonusMatch);
			stream.SendNext(bonusEffectTactic);
			stream.SendNext(finalSetBonus);
			stream.SendNext(tiebreakBonus);
			stream.SendNext(energy);
			stream.SendNext(meBonusTennisLevel);
			stream.SendNext(opSubtractTennisLevel);
			stream.SendNext(isMaxEnergy);
			stream.SendNext(p1s1);
			stream.SendNext(p1s2);
			stream.SendNext(p1s3);
			stream.SendNext(p1s4);
			stream.SendNext(p1s5);

			stream.SendNext(p2s1);
			stream.SendNext(p2s2);
			stream.SendNext(p2s3);
			stream.SendNext(p2s4);
			stream.SendNext(p2s5);

			stream.SendNext(p1t1);
			stream.SendNext(p1t2);
			stream.SendNext(p1t3);
			stream.SendNext(p1t4);
			stream.SendNext(p1t5);

			stream.SendNext(p2t1);
			stream.SendNext(p2t2);
			stream.SendNext(p2t3);
			stream.SendNext(p2t4);
			stream.SendNext(p2t5);

			stream.SendNext(currentSet);

			stream.SendNext(p1Set);
			stream.SendNext(p2Set);

			stream.SendNext(p1Point);
			stream.SendNext(p2Point);

			//Tie
			stream.SendNext(isS1Tie);
			stream.SendNext(isS2Tie);
			stream.SendNext(isS3Tie);
			stream.SendNext(isS4Tie);
			stream.SendNext(isS5Tie);

			stream.SendNext(isOnTieBreak);

			//Tactic effect
			stream.SendNext(p1AmountEffect);
			stream.SendNext(p2AmountEffect);

			stream.SendNext(amIHost);
			stream.SendNext(whoServe);
		}
		else
		{
			// ReceiveNext returns object, so each cast must match the type that was sent. Unboxing
			// to a different type, such as int for a float, throws at runtime.
			id = (int)stream.ReceiveNext();
			team = (int)stream.ReceiveNext();
			tennisLevel = (float)stream.ReceiveNext();
			bonusMatch = (float)stream.ReceiveNext();
			bonusEffectTactic = (float)stream.ReceiveNext();
			finalSetBonus = (float)stream.ReceiveNext();
			tiebreakBonus = (float)stream.ReceiveNext();
			energy = (float)stream.ReceiveNext();
			meBonusTennisLevel = (float)stream.ReceiveNext();
			opSubtractTennisLevel = (float)stream.ReceiveNext();
			isMaxEnergy = (bool)stream.ReceiveNext();
			p1s1 = (int)stream.ReceiveNext();
			p1s2 = (int)stream.ReceiveNext();
			p1s3 = (int)stream.ReceiveNext();
			p1s4 = (int)stream.ReceiveNext();
			p1s5 = (int)stream.ReceiveNext();

			p2s1 = (int)stream.ReceiveNext();
			p2s2 = (int)stream.ReceiveNext();
			p2s3 = (int)stream.ReceiveNext();
			p2s4 = (int)stream.ReceiveNext();
			p2s5 = (int)stream.ReceiveNext();

			p1t1 = (int)stream.ReceiveNext();
			p1t2 = (int)stream.ReceiveNext();
			p1t3 = (int)stream.ReceiveNext();
			p1t4 = (int)stream.ReceiveNext();
			p1t5 = (int)stream.ReceiveNext();

			p2t1 = (int)stream.ReceiveNext();
			p2t2 = (int)stream.ReceiveNext();
			p2t3 = (int)stream.ReceiveNext();
			p2t4 = (int)stream.ReceiveNext();
			p2t5 = (int)stream.ReceiveNext();

			currentSet = (int)stream.ReceiveNext();

			p1Set = (int)stream.ReceiveNext();
			p2Set = (int)stream.ReceiveNext();

			p1Point = (int)stream.ReceiveNext();
			p2Point = (int)stream.ReceiveNext();

			//Tie
			isS1Tie = (bool)stream.ReceiveNext();
			isS2Tie = (bool)stream.ReceiveNext();
			isS3Tie = (bool)stream.ReceiveNext();
			isS4Tie = (bool)stream.ReceiveNext();
			isS5Tie = (bool)stream.ReceiveNext();

			isOnTieBreak = (bool)stream.ReceiveNext();

			//Tactic effect
			p1AmountEffect = (float)stream.ReceiveNext();
			p2AmountEffect = (float)stream.ReceiveNext();
			amIHost = (bool)stream.ReceiveNext();
			whoServe = (int)stream.ReceiveNext();
		}

	}
}
