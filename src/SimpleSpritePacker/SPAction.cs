/*
 * Serializable record of one pending sprite add or remove, carrying the source object and sprite
 * info involved.
 */
using UnityEngine;

namespace SimpleSpritePacker
{
    [System.Serializable]
    public class SPAction
    {
        public enum ActionType
        {
            Sprite_Add = 0,
            Sprite_Remove = 1
        }

        public ActionType actionType;
        public UnityEngine.Object resource;
        public SPSpriteInfo spriteInfo;
    }
}
