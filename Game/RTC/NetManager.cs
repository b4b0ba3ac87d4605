/**
 * Description:
 * FOR RTC --------------------------------------------------------
 * 用于加强RTC库的管理器集合
 * 访问Photon库接口并维护其实体等
 */

using UnityEngine;

namespace RTC
{
    /// <summary>
    /// Registers five system callbacks with the base manager and makes sure the object has a
    /// PhotonView; clear undoes only the callback registration.
    /// </summary>
    public class NetManager : global::NetManager
    {
        public NetManager()
        {
        }

        public PhotonView View { get; private set; }

        /// <summary>
        /// 设置系统回调，并在需要时添加网络视图
        /// </summary>
        public  void setup(Callback addMember,
                           Callback removeMember,
                           Callback disconnect,
                           Callback joinMember,
						   Callback connectionFail)
        {
			// The last two callback slots of the base registration are passed as null here.
			base.setSystemCallback(	
						addMember,
						removeMember,
						disconnect,
						joinMember,
						connectionFail,
						null , null );
			
			// A PhotonView already on the object is kept as View.
			PhotonView view = base.gameObject.GetComponent<PhotonView>();
			View = view;
			// Only when no PhotonView exists is one added and configured; an existing view keeps
			// its own ID and synchronization settings.
			if(null == view)
			{
				View = base.gameObject.AddComponent<PhotonView>();
				View.viewID = 99999;
				View.synchronization = ViewSynchronization.Off;
			}
        }
		
		public void clear()
		{
			// Passing null in all seven slots unregisters every callback; View stays on the
			// object, so a later setup call finds and reuses it.
			base.setSystemCallback(
				null, null, null, null, 
				null, null, null);
			
		}
    }
}
