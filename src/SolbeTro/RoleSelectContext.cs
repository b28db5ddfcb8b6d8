/*
 * Binds one role slot on the selection screen: its id, an icon loaded by id, and whether the role
 * is owned. Select makes the role current and opens the "RoleUI" page when it is not owned.
 */
using Slash.Unity.DataBind.Core.Data;

namespace SolbeTro
{
    public class RoleSelectContext : Context
    {
        private readonly Property<int> idProperty = new Property<int>();
        private readonly Property<UnityEngine.Sprite> IconProperty = new Property<UnityEngine.Sprite>();
        private readonly Property<bool> IsOpenProperty = new Property<bool>();
        public RoleSelectContext(int id)
        {
            Id = id;
            // The id is 1-based, so it maps to RoleList[id - 1]; an id of 3 loads the sprite
            // "iconzj03".
            var info = Singleton<RoleModel>.Instance.RoleList[id-1];
            IsOpen = info.Level > 0;
            Icon = ImageLoad.Instance.NewSprite("iconzj0" +id);
        }

        public int Id
        {
            get { return idProperty.Value; }
            set { idProperty.Value = value; }
        }
        public bool IsOpen
        {
            get { return IsOpenProperty.Value; }
            set { IsOpenProperty.Value = value; }
        }
        public UnityEngine.Sprite Icon
        {
            get { return IconProperty.Value; }
            set { IconProperty.Value = value; }
        }

        public void Select()
        {
            Singleton<RoleModel>.Instance.CurRoleId = Id;
            // Sets CurRoleId again, even though InitRoleInfo sets it as well.
            Singleton<RoleModel>.Instance.InitRoleInfo(Id);
            if (!IsOpen) MonoSingletonBase<UIManager>.Instance.SetPage("RoleUI");
        }

    }

    
}
