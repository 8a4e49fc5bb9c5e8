/*
 * Serializable pairing of a source asset with its packed target sprite; sorting goes by the
 * display name, and the size lookup prefers the source's dimensions.
 */
using UnityEngine;

namespace SimpleSpritePacker
{
    [System.Serializable]
    public class SPSpriteInfo : System.IComparable<SPSpriteInfo>
    {
        public UnityEngine.Object source;
        public Sprite targetSprite;

        /// <summary>
        /// Prefers the target sprite's name, then the source's, and falls back to an empty string
        /// so CompareTo never gets a null name from this property.
        /// </summary>
        public string name
        {
            get
            {
                if (targetSprite != null) return targetSprite.name;
                if (source != null) return source.name;
                return string.Empty;
            }
        }

        public Vector2 sizeForComparison
        {
            get
            {
                // A source that is neither a Texture2D nor a Sprite returns zero and does not fall
                // back to targetSprite.
                if (source != null)
                {
                    if (source is Texture2D)
                    {
                        return new Vector2((source as Texture2D).width, (source as Texture2D).height);
                    }
                    else if (source is Sprite)
                    {
                        return (source as Sprite).rect.size;
                    }
                } else if (targetSprite != null)
                {
                    return targetSprite.rect.size;
                }
                return Vector2.zero;
            }
        }

        public int CompareTo(SPSpriteInfo other)
        {
            return name.CompareTo(other.name);
        }
    }
}
