/*
 * Registry of prefab arrays that builds item instances by name, in edit mode as well as play mode.
 * getItemTransformByName instantiates the named item prefab. It then looks up the item's model and
 * effect entries in the ItemData CSV table by itemDataId. Matching instances are attached under
 * the item's Model and Effect children with each entry's local transform. Models come from
 * itemModels or, for image items, from a sprite built through the scene's ImageLoad; effects come
 * from itemEffect. The road, model and effect lookups return a fresh instance of the first array
 * entry with that name, or null.
 */
using CustomET;
using UnityEngine;
using SolbeTro;

/// <summary>
/// 引用预制件：将要使用的预制件都查出来，当要引用时从这里取出
/// </summary>
///
namespace SolbeTro
{
    /// <summary>
    /// ExecuteInEditMode lets lookups build instances while editing, which is why ReleaseInstance
    /// chooses DestroyImmediate outside play mode.
    /// </summary>
    [ExecuteInEditMode]
    public class PrefabsCollection : MonoBehaviour
    {
        //用于刷新所有预制件
        public bool refreshPrefabs;//设置public显示在编辑器面板上，代码里设置为true就能刷新预制件数据了。
        /// <summary>
        /// All four arrays are searched by object name, and the first entry with a matching name
        /// wins.
        /// </summary>
        public Transform[] itemPrefabs;        //Item类型预制件
        public Transform[] itemModels;           //模型预制件
        public Transform[] itemEffect;           //特效预制件
        public Transform[] roadprefabs;          //道路预制件

        public Transform getItemTransformByName( string name )
        {
            //在指定范围内找这个名字对应的item
            for ( int i = 0; i < itemPrefabs.Length; i++ )
            {
                //name这个参数就是在可修改信息中存储的prefabName,返回名称对应的transfrom
                Transform item = null;
                // An exception while building an item logs the name, destroys the partial instance
                // and moves on to the next array entry.
                try
                {
                    // A successful match returns at once, so the loop continues past a matching
                    // name only after a failure.
                    if ( itemPrefabs[i].name == name )
                    {
                        item = Instantiate( itemPrefabs[i] );
                        //在这里如果可以在itembase组件上获得Id,则可以用
                        ItemBase itemBase;
                        if ( (itemBase = item.GetComponent<ItemBase>()) != null )
                        {
                            // Model and effect entries are both looked up by the item's
                            // itemDataId.
                            ItemModelsInfo[] models = CsvDataBase<ItemData>.Instance.GetModelsInfo( itemBase.itemDataId );
                            ItemEffectInfo[] effects = CsvDataBase<ItemData>.Instance.GetEffectInfo( itemBase.itemDataId );

                            for ( int j = 0; j < models.Length; j++ )
                            {
                                // Entries with empty names are skipped.
                                if ( !string.IsNullOrEmpty( models[j].Name ) )
                                {
                                    Transform model = null;
                                    // Image items get a sprite object; Model and any other asset
                                    // type get a 3D model instance.
                                    if ( item.GetComponent<ItemBase>().assetType == ItemBase.AssetType.Model )
                                    {
                                        model = getModelByName( models[j].Name );
                                    }
                                    else if ( item.GetComponent<ItemBase>().assetType == ItemBase.AssetType.Image )
                                    {
                                        model = getImageByName( models[j].Name );//得到的是纯粹的obj对象，不是transform，也没有添加到数组中
                                    }
                                    else
                                    {
                                        model = getModelByName( models[j].Name );
                                    }

                                    //Item的Name是为了代码里可以套用，但不是这里实例化组件的名字，模型和特效的名字是在表格里输出的模型特效名字
                                    if ( model != null )
                                    {
                                        Transform modelParent = item.FindChildByName( "Model" );
                                        // Without a Model child, the instance stays at the scene
                                        // root and its local values act as world values.
                                        if ( modelParent != null )
                                        {
                                            model.SetParent( modelParent );
                                        }
                                        // Local position, Euler rotation and scale come from the
                                        // table entry.
                                        model.localPosition = models[j].LocalPos;
                                        model.localEulerAngles = models[j].LocalRot;
                                        model.localScale = models[j].LocalScal;
                                    }
                                }
                            }
                            for ( int j = 0; j < effects.Length; j++ )
                            {
                                if ( !string.IsNullOrEmpty( effects[j].Name ) )
                                {
                                    // Effects follow the same steps as models, but go under the
                                    // Effect child.
                                    Transform effect = getEffectByName( effects[j].Name );
                                    if ( effect != null )
                                    {
                                        Transform effectParent = item.FindChildByName( "Effect" );
                                        if ( effectParent != null )
                                        {
                                            effect.SetParent( effectParent );
                                        }
                                        effect.localPosition = effects[j].LocalPos;
                                        effect.localEulerAngles = effects[j].LocalRot;
                                        effect.localScale = effects[j].LocalScal;
                                    }
                                }
                            }
                        }

                        // Also returned when the item has no ItemBase, in which case no models or
                        // effects are added.
                        return item;
                    }
                }
                catch
                {
                    Debug.LogError( "error in  " + name );
                    if ( item != null )
                    {
                        ReleaseInstance( item.gameObject );
                    }
                }
            }

            // Null when no prefab has this name or every matching entry failed.
            return null;
        }

        public Transform getRoadTransformByName( string name )
        {
            //在指定范围内找这个名字对应的item
            for ( int i = 0; i < roadprefabs.Length; i++ )
            {
                if ( roadprefabs[i].name == name )
                {
                    // Roads are plain instances with no table-driven children.
                    Transform road = GameObject.Instantiate( roadprefabs[i] );
                    return road;
                }
            }

            return null;
        }
        /// <summary>
        /// 得到3D模型接口
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Transform getModelByName( string name )
        {
            for ( int i = 0; i < itemModels.Length; i++ )
            {
                if ( itemModels[i].name == name )
                {
                    Transform model = GameObject.Instantiate( itemModels[i] );
                    return model;//得到的都是prefab，是transform
                }
            }
            return null;
        }
        /// <summary>
        /// 得到2D图片接口
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Transform getImageByName( string name )
        {
            // Looks up the ImageLoad object by name; without it, no image is made.
            if ( GameObject.Find( "ImageLoad" ) != null )
            {
                ImageLoad loader = GameObject.Find( "ImageLoad" ).GetComponent<ImageLoad>();
                GameObject ImgeModel = new GameObject( name );
                SpriteRenderer render = ImgeModel.AddComponent<SpriteRenderer>();
                // The sprite is assigned and then tested in one expression, so a null sprite leads
                // to the new object being destroyed and null being returned.
                if ( (render.sprite = loader.NewSprite( name )) )
                {
                    Transform model = ImgeModel.transform;
                    // Sorting order 10 draws it above sprites with a lower order in the same
                    // sorting layer.
                    render.sortingOrder = 10;
                    return model;//得到的obj没有添加进来数组，不为transform，也没有添加在父物体上
                }
                ReleaseInstance( ImgeModel );
            }
            return null;
        }
        /// <summary>
        /// 得到Effect的接口
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Transform getEffectByName( string name )
        {
            for ( int i = 0; i < itemEffect.Length; i++ )
            {
                if ( itemEffect[i].name == name )
                {
                    Transform effect = GameObject.Instantiate( itemEffect[i] );
                    return effect;
                }
            }

            return null;
        }

        /// <summary>
        /// Destroy is not allowed in edit mode, so DestroyImmediate is used there.
        /// </summary>
        private static void ReleaseInstance( GameObject obj )
        {
            if ( Application.isPlaying )
            {
                Destroy( obj );
            }
            else
            {
                DestroyImmediate( obj );
            }
        }
    }
}
