/*
 * Says whether the guide may show. The guide turns it off while it hands over to a gift pack; it
 * comes back on when that pack closes, or when a page move's SetCanGuide reaches its turn in the
 * show sequence.
 */
namespace SolbeTro
{
    public class CanGuide : MonoSingletonBase<CanGuide>
    {
        public bool canGuide = true;

        public override void Init()
        {
        }

        /// <summary>
        /// A ShowSequenceMgr handler: turns guiding back on and, as it shows nothing itself, lets
        /// the sequence go on at once.
        /// </summary>
        public void SetCanGuide(object o)
        {
            canGuide = true;
            ShowSequenceMgr.Instance.Pop();
        }
    }
}
