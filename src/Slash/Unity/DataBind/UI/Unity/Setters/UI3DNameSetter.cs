/*
 * Data-bind setter that copies the bound string into the target UI3DModel's modelName, and does
 * nothing while no target is assigned.
 */
namespace Slash.Unity.DataBind.UI.Unity.Setters
{
  using Slash.Unity.DataBind.Foundation.Setters;

  using UnityEngine;
  using UnityEngine.UI;


  [AddComponentMenu("Data Bind/UnityUI/Setters/[DB] UI3DNameSetter(Unity)")]
  public class UI3DNameSetter : ComponentSingleSetter<UI3DModel, string>
  {
    
    #region Methods
   
    /// <summary>
    ///   Updates the model name of the UI3DModel component.
    /// </summary>
    /// <param name="newValue"> New value. </param>
    protected override void OnValueChanged(string newValue)
    {
        if (Target != null)
        {
            Target.modelName = newValue;
        }
    }

    #endregion
  }
}
