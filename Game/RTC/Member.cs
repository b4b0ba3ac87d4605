/**
 * Description:
 * --RTC加强，成员管理器底层库。 构建用户单元，，标识用户单元所处信道ID
 */

using RTC;

/// <summary>
/// 用于加强RTC库的管理器单元
/// 此成员管理器指的是抽象成员，包含用户ID,网络信道等属性，同时用于管理网络用户的发送、接收数量，收发日期等重要信息，
/// 此实体管理的是一个非拥有真实用户的信道
/// 这个信道，对应着真实世界用户
/// </summary>
namespace RTC
{
	 public sealed class Member
    {
		// 用户槽ID 必须外部传入
        public Member(int slotId)
        {
            // Reset every field before taking the slot id, so a new slot starts offline with empty
            // user id and zero counters and times.
            clear();
            SlotId = slotId;
        }
 

		/// <summary>
		/// 用于填充用户的ID及个人信息,必须在进行网络通话之前进行
		/// </summary>
        public void connect(PhotonPlayer coreInfo)
        {
            // The Photon player name becomes the user id; disconnect later matches on this name,
            // so two players sharing a name cannot be told apart.
            UserId = coreInfo.name;
            IsSelf = coreInfo.isLocal;

            CoreInfo = coreInfo;
            IsOnline = true;

            // Counters restart on each connect, so a reused slot does not carry counts from its
            // previous holder.
            SendCount = 0;
            RecvCount = 0;
        }

        // 注销接口，将成员标记为离线
        public void disconnect(PhotonPlayer coreInfo)
        {
            // A slot that was never connected, or a null player, is ignored and leaves the online
            // flag unchanged.
            if (null == CoreInfo || null == coreInfo)
            {
                return;
            }

            // Only the player whose name matches the stored user id takes the slot offline;
            // CoreInfo and the counters are kept until clear is called.
            if (UserId == coreInfo.name)
            {
                IsOnline = false;
            }
        }
		
		/// <summary>
		/// 记录成员发送操作
		/// </summary>
        public void send()
        {
            // Unity game time in seconds since startup, not wall-clock time.
            LastSendTime = UnityEngine.Time.time;
            ++SendCount;
        }
		
		/// <summary>
		///  记录成员接受操作
		/// </summary>
        public void receive(PhotonMessageInfo info)
        {
            // Receives are counted only once the slot has a player and Photon passed message info.
            if (null == CoreInfo || null == info)
            {
                return;
            }

            LastRecvTime = UnityEngine.Time.time;
            ++RecvCount;
        }
		/// <summary>
		///  清除信息
		/// </summary>
        public void clear()
        {
            UserId = string.Empty;
            CoreInfo = null;
            IsOnline = false;

            LastSendTime = 0;
            LastRecvTime = 0; 
            SendCount = 0;
            RecvCount = 0;

            IsSelf = false;
        }
		
		/// <summary>
		/// 获取插槽id.
		/// </summary>
		/// <value>The slot identifier.</value>
        public int SlotId { get; private set; }
		
		
		/// <summary>
		/// 插槽所指向的成员用户ID
		/// </summary>
		/// <value>The user identifier.</value>
        public string UserId { get; private set; }
		
		
		/// <summary>
		/// 获取  这个成员的实际Photon级别的单元
		/// </summary>
		/// <value>The core info.</value>
        public PhotonPlayer CoreInfo { get; private set; }
		
		/// <summary>
		/// 是本地成员管理器的创建者么 就是是自身么
		/// </summary>
		/// <value><c>true</c> if this instance is self; otherwise, <c>false</c>.</value>
        public bool IsSelf { get; private set; }

        public bool IsOnline { get; private set; }
        /// <summary>
        /// False for an empty slot; otherwise follows Photon's current master client, so it can
        /// change without this member being touched.
        /// </summary>
        public bool IsHost { get { return (null == CoreInfo) ? false : CoreInfo.isMasterClient; } }
		
		
		/// <summary>
		/// 获得 发送数据的次数
		/// </summary>
		/// <value>The send count.</value>
        public uint SendCount { get; private set; }
		
		/// <summary>
		///  获得接收数据的次数
		/// </summary>
		/// <value>The receive count.</value>
        public uint RecvCount { get; private set; }
		
		
		/// <summary>
		///获取 最后发送数据时候的时间
		/// </summary>
		/// <value>The last send time.</value>
        public float LastSendTime { get; private set; }
		
		/// <summary>
		/// 获取 最后接受数据时候的时间
		/// </summary>
		/// <value>The last receive time.</value>
        public float LastRecvTime { get; private set; }
    }
}
