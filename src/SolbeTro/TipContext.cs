/*
 * Text tip that shows obj's string form and then calls WinManager.CloseWin(0, 1f).
 */
using Slash.Unity.DataBind.Core.Data;

namespace SolbeTro
{
    public class TipContext:Context
    {
        private readonly Property<string> textProperty = new Property<string>();
        public override void Update(object obj)
        {
            // A null obj throws here, before CloseWin is reached.
            Text = obj.ToString();
            MonoSingletonBase<WinManager>.Instance.CloseWin(0, 1f);
        }
        public string Text
        {
            get
            {
                return this.textProperty.Value;
            }
            set
            {
                this.textProperty.Value = value;
            }
        }
    }
}
