/*
 * Declares a MonoBehaviour with a static BuyProduct that hands a product ID to the billing SDK
 * through NativeConnect.callPay and calls the bool result callback with its "Pay" answer ("True"
 * is bought).
 */
using System;
using UnityEngine;

namespace ZALNERIO
{
    public class IAPCtrl : MonoBehaviour
    {
        void Awake()
        {

        }

        /// <summary>
        /// 购买商品
        /// </summary>
        /// <param name="productId"> 商品Id</param>
        /// <param name="iapResult">返回购买结果，true成功，false失败</param>
        public static void BuyProduct(string productId, System.Action<bool> iapResult)
        {
            NativeConnect.Connect.addListener("Pay", delegate (string result) { iapResult(result.Equals("True")); });
            NativeConnect.Connect.callPay(productId);
        }
    }

 }
