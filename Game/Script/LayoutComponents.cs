/*
 * Holds the story UI's inspector-assigned references (camera, message and name windows, selector,
 * buttons, masker) and exposes them through read-only properties. Awake indexes the layers_ array
 * by the CRC32 of each layer GameObject's name so that find can fetch a layer by name; find
 * depends on that map, so it only works once Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Script
{
	public class LayoutComponents : MonoBehaviour
	{
		[SerializeField]
		private Camera					camera_;             

		[SerializeField]
		private RectTransform[]			layers_;             
		[SerializeField]
		private Image					messageWindow_;      
		[SerializeField]
		private UI.StoryTextPlayer			message_;           

		[SerializeField]
		private Image					messageNameWindow_;  
		[SerializeField]
		private Text					messageNameWindowText_;

		[SerializeField]
		private RectTransform			selector_;           
		[SerializeField]
		private Text					selectorTitle_;      

		[SerializeField]
		private Image					nextIcon_;           

		[SerializeField]
		private ScriptCommandSelector			commandSelector_;    
		[SerializeField]
		private ScriptEventMasker				eventMasker_;        

		[SerializeField]
		private Button					skipButton_;         
		[SerializeField]
		private Image					plateBase_;          
		[SerializeField]
		private Button					eraseButton_;

		/// <summary>
		/// Keyed by the CRC32 of the GameObject name rather than the string itself; Dictionary.Add
		/// throws if two layers hash alike, including same-named layers.
		/// </summary>
		private Dictionary<uint, RectTransform>	layerMap_;           

		private void Awake()
		{
			layerMap_ = new Dictionary<uint, RectTransform>();
			for ( int i=0; i<layers_.Length; i++ ) {
				RectTransform rt = layers_[i];
				uint hash = PMath.CRC32.compute(rt.gameObject.name);
				layerMap_.Add( hash, rt );
			}
		}

		/// <summary>
		/// Hashes the name the same way Awake did and returns the matching layer, or null when none
		/// matches; only hashes are compared.
		/// </summary>
		public RectTransform find( string name )
		{
			RectTransform result = null;
			uint hash = PMath.CRC32.compute(name);
			if ( layerMap_.TryGetValue( hash, out result ) ) {
				return result;
			}
			return null;
		}
		public UI.StoryTextPlayer Message{ get { return message_; } }
		public GameObject			MessageWindow{ get { return messageWindow_.gameObject; } }
		public Image				NextIcon{ get { return nextIcon_; } }

		/// <summary>
		/// The name window may be left unassigned; callers then get null.
		/// </summary>
		public GameObject			MessageNameWindow{ get { return messageNameWindow_ == null ? null : messageNameWindow_.gameObject; } }
		public Text					MessageNameWindowText{ get { return messageNameWindowText_; } }
		public Camera	CurrentCamera{ get { return camera_; } }
		public RectTransform	Selector{ get { return selector_; } }
		public Text				SelectorTitle{ get { return selectorTitle_; } }
		public ScriptCommandSelector	CommandSelector{ get{ return commandSelector_; } }
		public ScriptEventMasker		EventMasker{ get{ return eventMasker_; } }
		public Button	SkipButton{ get { return skipButton_; } }
		public Button	EraseButton{ get { return eraseButton_; } }
		public Image	PlateBase{ get { return plateBase_; } }
	}
}
