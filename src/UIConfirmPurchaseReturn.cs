/*
 * Shows the result of a shop purchase on this object's UILabel and, one second later, shows the
 * buy sprite again and hides the confirm sprite. It listens to the message processor's buy-reply
 * event from Start until OnDestroy.
 */
using UnityEngine;
using System.Collections;
using GarviTor;
using GarviTor.Net;

public class UIConfirmPurchaseReturn : MonoBehaviour {

	public GameObject Sprite_Buy;

	public GameObject Sprite_Confirm;

	// Use this for initialization
	void Start () 
	{
		// Removing before adding leaves a single subscription for this handler.
		Game.Instance().MessageProcessor.EvnOnBuyShopGoodsRt -= HandleOnBuyStoreGoods;
		Game.Instance().MessageProcessor.EvnOnBuyShopGoodsRt += HandleOnBuyStoreGoods;
	}

	void OnDestroy()
	{
		Game.Instance().MessageProcessor.EvnOnBuyShopGoodsRt -= HandleOnBuyStoreGoods;
	}

	void HandleOnBuyStoreGoods (NetPacket_StoreBuy pkt)
	{
		// Maps the reply's nStoreBuyState byte to a message. The messages are success, not enough
		// money (both money codes share it), level or VIP level too low, goods expired, no
		// purchases left today or at all, goods withdrawn, payment failed, and bag full. Any other
		// code shows an unknown-error message.
		switch (pkt.nStoreBuyState) { 
			case (byte)NetPacket_StoreBuy.StoreBuyState.SBS_Succ : 
			GetComponent<UILabel>().text = "购买成功！"; 
			break; 
		case (byte)NetPacket_StoreBuy.StoreBuyState.SBS_NoEnoughMoney : 
			GetComponent<UILabel>().text = "你的钱不够了！"; 
			break; 
		case (byte)NetPacket_StoreBuy.StoreBuyState.SBS_InvalidLevel : 
			GetComponent<UILabel>().text = "等级未达标！"; 
			break; 
		case (byte)NetPacket_StoreBuy.StoreBuyState.SBS_InvalidVipLevel : 
			GetComponent<UILabel>().text = "VIP等级未达标！"; 
			break; 
		case (byte)NetPacket_StoreBuy.StoreBuyState.SBS_InvalidDateTime : 
			GetComponent<UILabel>().text = "商品已过期！"; 
			break; 
		case (byte)NetPacket_StoreBuy.StoreBuyState.SBS_NoEnoughCountToday : 
			GetComponent<UILabel>().text = "购买次数用完！"; 
			break; 
		case (byte)NetPacket_StoreBuy.StoreBuyState.SBS_NoGoods : 
			GetComponent<UILabel>().text = "商品已下架！"; 
			break; 
		case (byte)NetPacket_StoreBuy.StoreBuyState.SBS_PayError : 
			GetComponent<UILabel>().text = "付钱失败！"; 
			break; 
		case (byte)NetPacket_StoreBuy.StoreBuyState.SBS_NoEnoughMoney_BD : 
			GetComponent<UILabel>().text = "你的钱不够了！"; 
			break; 
		case (byte)NetPacket_StoreBuy.StoreBuyState.SBS_BagFull : 
			GetComponent<UILabel>().text = "背包满！"; 
			break; 
		case (byte)NetPacket_StoreBuy.StoreBuyState.SBS_NoEnoughCount : 
			GetComponent<UILabel>().text = "没有购买次数！"; 
			break;
            default:
			GetComponent<UILabel>().text = "未知错误！"; 
			break;
		}

		// Runs after every reply, success or failure.
		StartCoroutine (ReturnWin ());
	}

	IEnumerator ReturnWin()
	{
		yield return new WaitForSeconds(1);
		Sprite_Buy.SetActive(true);
		Sprite_Confirm.SetActive(false);
	}
}
