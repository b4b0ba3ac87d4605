/*
 * Sends an event code, or asks for the code history, through the sequential RPC queue, and uses
 * the public wait flag to mark a request as outstanding. Each request sets wait before queuing.
 * The queued job clears wait at once when the client has no session; otherwise the decoder
 * callback stores the reply and then clears it. Callers poll wait, then read isSuccess and
 * isRepeated, or getEventCodeRecord.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Menu {
	public class EventCodeHandler
	{
		public bool	wait;

		private const int SUCCSESS			= 1;
		private const int REPEATED			= 2;

		private int resultState_;
		private List<RecordInfo>	historyList_		= new List<RecordInfo>();

		public EventCodeHandler()
		{
		}
		
		public void executeEventCodeSending( string eventCode )
		{
			// Reset before sending so isSuccess and isRepeated read false until the reply arrives;
			// with no session, wait is cleared again.
			wait = true;
			resultState_	= 0;
			ServiceLocator<RpcQueue>.Instance.sequential( (sender)=>{
				WebApi.Client client = (WebApi.Client)sender;
				if( string.Empty == client.SessionId ) { wait = false; return; }
				
				client.userRegisterSerialCode( eventCode,(result)=>{
					executeEventCodeSendingCallback( result );
				} );
			} );
		}
		
		private void executeEventCodeSendingCallback(object result)
		{
			WebApi.Decoder.User.RegisterSerialCode dec = (WebApi.Decoder.User.RegisterSerialCode)result;
			resultState_	= (int)dec.Result.State;
			wait	= false;
		}

		public bool isSuccess()
		{
			return SUCCSESS == resultState_;
		}

		public bool isRepeated()
		{
			return REPEATED == resultState_;
		}
		
		public void executeEventCodeHistory()
		{
			wait = true;
			// Also resets the send result, so after a history request isSuccess and isRepeated
			// both read false.
			resultState_	= 0;
			ServiceLocator<RpcQueue>.Instance.sequential( (sender)=>{
				WebApi.Client client = (WebApi.Client)sender;
				if( string.Empty == client.SessionId ) { wait = false; return; }
				
				client.userSerialCodeHistory((result)=>{
					executeEventCodeHistoryCallback( result );
				} );
			} );
		}
		
		private void executeEventCodeHistoryCallback(object result)
		{
			WebApi.Decoder.User.SerialCodeHistory dec = (WebApi.Decoder.User.SerialCodeHistory)result;
			// Cleared first so the list holds only the latest reply; getEventCodeRecord hands out
			// this same instance, so a caller holding it sees the refill.
			historyList_.Clear();
			foreach (KeyValuePair<string, WebApi.Decoder.CommonSerialCodeHistoryType> history in dec.Result) {
				historyList_.Add(new RecordInfo(history.Value.Time,history.Value.Message));
			}
			wait	= false;
		}

		public List<RecordInfo> getEventCodeRecord()
		{
			return historyList_;
		}
	}
}
