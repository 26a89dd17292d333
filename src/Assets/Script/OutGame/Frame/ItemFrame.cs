/*
 * Shows one list row for an owned item. SetData stores the item, starts an async load of its icon
 * atlas and marks it sellable when its count is above zero. Disp looks up master data by label,
 * fills name, text, count and rank, and swaps in the icon once the atlas is Ready. TapSale reports
 * a tap on the sell button only while an item is set.
 */
using UnityEngine;

namespace OutFrame
{
	/**
	 * @brief アイテムのフレーム用クラス
	 */
	public class ItemFrame : BaseFrame
	{
		private ItemData	data_;
		private Garrimex.Atlas	icon_atlas_;
		private bool		is_sale_;		//売却できるかどうか

		/**
		 * @brief コンストラクタ
		 * @param atlas Atlas
		 */
		public ItemFrame(Garrimex.Atlas atlas) : base(atlas, Id.Ae.ITEM)
		{
			ae_[8].String = OriginSysText.GetData("OG_COM_SALE").Text;
			is_sale_	= true;
			ae_.Play();
			data_ = null;
		}

		public ItemData	 DispData
		{
			get { return data_; }
		}

		/**
		 * @brief 破棄処理
		 */
		public override void Destroy()
		{
			data_ = null;
			Clear();
		}

		/**
		 * @brief 更新処理
		 */
		public override void Update()
		{

		}

		/**
		 * @brief アイテムデータを指定
		 */
		public void SetData(
			ItemData data)
		{
			data_ 		= data;
			is_sale_	= false;

			if(data_ != null)
			{	//アイコンのアトラスのロード（非同期）
				icon_atlas_= Loader.Atlas.LoadAsync(data.Icon);

				if(data.Num > 0)
				{	
					is_sale_=true;
				}
			}
		}

		/**
		 * @brief 表示処理
		 */
		public override void Disp(float pos)
		{
			if((ae_ == null) || (data_ == null))
			{
				return;
			}

			//描画座標
			ae_.Y   = pos;

			OriginItem item= OriginItem.GetData(data_.Label);

			// Layers 15 to 17 show only when the item is not sellable, that is, when its count is
			// 0.
			ae_[17].Visible = !is_sale_;
			ae_[16].Visible = !is_sale_;
			ae_[15].Visible = !is_sale_;
			ae_[14].String  = item.Name;
			ae_[13].String  = item.Text;
			ae_[11].Number  = data_.Num;
			// Rank is stored from 0 and shown from 1, so Rank 2 displays 3.
			ae_[ 9].Number  = item.Rank + 1;

			if(icon_atlas_.Ready)
			{
				// The texture is reassigned on every draw, because the same frame is reused for
				// different items as the list scrolls.
				ae_[4].Texture = icon_atlas_[0];
			}

			ae_.Disp();
		}

		/**
		 * @brief 売却ボタン検知用
		 */
		public bool TapSale
		{
			get
			{
				if((ae_ != null) && (data_ != null))
				{	//ボタンのタップ判定
					if(ae_[7].Tap)		return true;
					return false;
				}
				return false;
			}
		}

		//全アイテム売却のタップ判定
		private bool TapAllSale
		{
			get
			{
				if((ae_ != null) && (data_ != null))
				{
					if(ae_[7].Tap)		return true;
					return false;
				}
				return false;
			}
		}
	}
}
