/*
 * Declares a MonoBehaviour with a static BuyProduct that takes a product ID and a bool result
 * callback; both method bodies are empty, so the callback is not called.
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

        }
    }

 }
