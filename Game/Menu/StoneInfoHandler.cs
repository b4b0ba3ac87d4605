/*
 * Gives the player's free and paid stone counts from the user status and fetches the stone history
 * through the RpcQueue. The history callback turns each entry into a RecordInfo that holds its
 * time and a text built from the amount and an obtained or used label. It then clears Wait.
 * getStoneRecord returns null until the first fetch has finished.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Menu
{
	public class StoneInfoHandler 
	{
		//--------------------------------------------------------------------------
		private List<RecordInfo> list_ = null;
		private bool wait_ = false;
        //--------------------------------------------------------------------------
		public StoneInfoHandler()
		{
			
		}
        //--------------------------------------------------------------------------
		public bool Wait
		{
			get
			{
				return this.wait_;
			}
		}
        //--------------------------------------------------------------------------
		// 現在の無料ストーン所持を返す
		public int getFreeStoneAmount()
		{
			return ServiceLocator<UserStatus>.Instance.Player.resourcesInfo.gemF;
		}

		// 現在の有料ストーン所持を返す
		public int getPaymentStoneAmount()
		{
			return ServiceLocator<UserStatus>.Instance.Player.resourcesInfo.gemP;
		}

		//--------------------------------------------------------------------------
		public void executeGetStoneRecord() {
			ServiceLocator<RpcQueue>.Instance.sequential((sender) => {
				WebApi.Client client = (WebApi.Client)sender;
				// Without a session nothing is sent and Wait is cleared.
				if (string.Empty == client.SessionId) 	{
					this.wait_ = false;
					return;
				}
				
				client.userGemHistory((result) => {
					this.executeGetStoneRecordCallback(result);
				});
			});
			// Wait is raised after queuing and drops when the callback or the no-session branch
			// clears it.
			this.wait_ = true;
		}

		private void executeGetStoneRecordCallback(object result){
			WebApi.Decoder.User.GemHistory dec = (WebApi.Decoder.User.GemHistory)result;
			// A new list is built on each fetch, replacing the previous one.
			this.list_ = new List<RecordInfo>();
			
			foreach(KeyValuePair<string, WebApi.Decoder.CommonGemHistoryType> data in dec.Result) {	
				// State 0 is labelled as obtained and any other state as used; for example, Num 5
				// with State 0 gives 5個取得.
				this.list_.Add(new RecordInfo(data.Value.Time,data.Value.Num + "個" + ((data.Value.State == 0) ? "取得" : "使用")));
			}
			
			this.wait_ = false;
		}
        //--------------------------------------------------------------------------
        // ストーン取得履歴情報の取得
        public List<RecordInfo> getStoneRecord() {
			return this.list_;
		}
        //--------------------------------------------------------------------------
	}
}
