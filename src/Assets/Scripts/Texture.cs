/*
 * Wraps a Unity texture that is loaded from Resources, loaded from an AssetBundle or passed in,
 * forcing clamp wrapping and exposing size and sampling settings. Delete destroys the texture only
 * when it came from an AssetBundle, then drops the reference so Active turns false.
 */
using UnityEngine;

namespace Garrimex
{
    public class TextureHolder
    {
        protected UnityEngine.Texture texture_;
        protected bool asset_bundle_;

        /// <summary>
        /// The resource must exist as a texture, since wrapMode is set on the loaded object
        /// directly.
        /// </summary>
        public TextureHolder(string file)
        {
            texture_ = Resources.Load<UnityEngine.Texture>(file);
            texture_.wrapMode = TextureWrapMode.Clamp;
            asset_bundle_ = false;
        }
        public TextureHolder(Texture2D tex)
        {
            texture_ = tex;
            texture_.wrapMode = TextureWrapMode.Clamp;
            asset_bundle_ = false;
        }
        public TextureHolder(AssetBundle asset, string name)
        {
            texture_ = asset.LoadAsset(name) as UnityEngine.Texture;
            texture_.wrapMode = TextureWrapMode.Clamp;
            asset_bundle_ = true;
        }

        /// <summary>
        /// Lets a holder be passed where a Texture is expected; it yields null after Delete.
        /// </summary>
        public static implicit operator UnityEngine.Texture(TextureHolder t)
        {
            return t.texture_;
        }

        public void Delete()
        {
            if (asset_bundle_)
            {
                Object.Destroy(texture_);
            }
            texture_ = null;
        }

        public int W { get { return texture_.width; } }
        public int H { get { return texture_.height; } }

        public TextureWrapMode WrapMode
        {
            get { return texture_.wrapMode; }
            set { texture_.wrapMode = value; }
        }
        public FilterMode FilterMode
        {
            get { return texture_.filterMode; }
            set { texture_.filterMode = value; }
        }

        public bool Active { get { return texture_ != null; } }
    }
}
