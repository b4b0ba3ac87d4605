/*
 * One item inside TorvatraPayment.PaymentItems. It is serialized with the payment and read back
 * from response entries by the attribute names below.
 */
using System;
using TORVATRA.Unity.Api;

namespace TORVATRA.Unity.Api
{
    /// <summary>
    /// TORVATRA アプリの TorvatraPaymentItem を取得します。
    /// </summary>
    [Serializable]
    public class TorvatraPaymentItem
    {
        /// <summary>
        /// 既定値で初期化する.
        /// </summary>
        public TorvatraPaymentItem()
        {
        }

        /// <summary>
        /// 既定値で初期化する.
        /// </summary>
        public TorvatraPaymentItem(string name, int unitPrice, int quantity, string imageUrl, string description)
        {
            // The five-argument constructor fills every field except ItemId, which stays null and
            // is therefore left out of sent JSON. For example, ("Gem", 100, 3, url, text) writes
            // unitPrice 100 and quantity 3.
            ItemName = name;
            UnitPrice = unitPrice;
            Quantity = quantity;
            ImageUrl = imageUrl;
            Description = description;
        }

        /// <summary>
        /// 名称を取得及び設定します.
        /// </summary>
        [TorvatraJsonProperty("itemId")]
        public string ItemId
        {
            get;
            set;
        }

        /// <summary>
        /// 名称を取得及び設定します.
        /// </summary>
        [TorvatraJsonProperty("itemName")]
        public string ItemName
        {
            get;
            set;
        }

        /// <summary>
        /// 名称を取得及び設定します.
        /// </summary>
        [TorvatraJsonProperty("unitPrice")]
        public int UnitPrice
        {
            // UnitPrice and Quantity are ints, so they are never null and are always written, as 0
            // when unset.
            get;
            set;
        }

        /// <summary>
        /// 名称を取得及び設定します.
        /// </summary>
        [TorvatraJsonProperty("quantity")]
        public int Quantity
        {
            get;
            set;
        }

        /// <summary>
        /// 名称を取得及び設定します.
        /// </summary>
        [TorvatraJsonProperty("imageUrl")]
        public string ImageUrl
        {
            get;
            set;
        }

        /// <summary>
        /// 名称を取得及び設定します.
        /// </summary>
        [TorvatraJsonProperty("description")]
        public string Description
        {
            get;
            set;
        }
    }
}
