/*
 * Data-bind setter that drives a Selectable's interactable flag from a bound bool and can grey out
 * everything under it. On false it puts mat on every Image. When text greying is on, it also turns
 * off each Text's CustomGradient and Shadow effects and colours the text grey. On true it undoes
 * each of these steps.
 */
namespace Slash.Unity.DataBind.UI.Unity.Setters
{
	using Slash.Unity.DataBind.Foundation.Setters;

	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	///   Sets the interactable of an unity selectable (e.g. Button, Toggle, etc.).
	/// </summary>
	[AddComponentMenu("Data Bind/UnityUI/Setters/[DB] Selectable Interactable Setter (Unity)")]
	public class SelectableInteractableSetter : ComponentSingleSetter<Selectable, bool>
	{
	    /// <summary>
	    /// Material put on the images while the control is disabled. It is cleared again when the
	    /// control is enabled.
	    /// </summary>
	    public Material mat;
	    public bool IsGray = true;
	    /// <summary>
	    /// Only read when IsGray is also true, since the text pass runs inside the image pass.
	    /// </summary>
	    public bool IsTextGray = true;
		#region Methods

		/// <summary>
		///   Updates the interactable state of the Selectable and greys out its images and texts.
		/// </summary>
		/// <param name="newValue"> New value. </param>
		protected override void OnValueChanged(bool newValue)
		{
			this.Target.interactable = newValue;
		    if (IsGray)
		    {
                // GetComponentsInChildren includes the Selectable's own object but skips inactive
                // children, so objects hidden at this moment keep their previous look.
                Image[] images = Target.gameObject.GetComponentsInChildren<Image>();
		        int length = images.Length;
		        if (length > 0)
		        {
                    if (newValue)
		            {
		                for (int i = 0; i < length; i++)
		                {
                            // A null material makes each Image fall back to its default UI
                            // material.
                            images[i].material = null;
		                }
		            }
		            else
		            {
		                for (int i = 0; i < length; i++)
		                {
		                    images[i].material = mat;
		                }
		            }
		        }
		        if (IsTextGray)
		        {
		            Text[] texts = Target.gameObject.GetComponentsInChildren<Text>();
		            int length2 = texts.Length;
		            if (length2 > 0)
		            {
		                if (newValue)
		                {
		                    for (int i = 0; i < length2; i++)
		                    {
		                        var gradient = texts[i].GetComponent<CustomGradient>();
		                        if (gradient)
		                        {
		                            gradient.enabled = true;
		                        }

		                        // Outline derives from Shadow, so outlines on the text are found
		                        // and toggled here too.
		                        Shadow[] shadows = texts[i].GetComponents<Shadow>();
		                        if (shadows != null && shadows.Length > 0)
		                        {
		                            foreach (var shadow in shadows)
		                            {
		                                shadow.enabled = true;
                                    }
		                        }
		                            
		                        // Enabled text is always set to white, whatever colour it had
		                        // before it was greyed.
		                        texts[i].color = Color.white;
		                    }
		                }
		                else
		                {
		                    for (int i = 0; i < length2; i++)
		                    {
                                var gradient = texts[i].GetComponent<CustomGradient>();
		                        if (gradient)
		                        {
                                    gradient.enabled = false;
                                }

		                        Shadow[] shadows = texts[i].GetComponents<Shadow>();
		                        if (shadows != null && shadows.Length > 0)
		                        {
		                            foreach (var shadow in shadows)
		                            {
		                                shadow.enabled = false;
                                    }
		                        }
                                texts[i].color = Color.gray;
		                    }
		                }
		            }
		        }
		    }
		}

	    protected override void Reset()
	    {
	        base.Reset();
	    }

	    #endregion
	}
}
