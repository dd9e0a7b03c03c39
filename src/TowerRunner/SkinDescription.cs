/*
 * Skin assets and the player's per-skin progress. SkinDescription holds a skin's id, price,
 * prefab, preview and name. SkinProgressData keeps a list of SkinStatus records matched to skins
 * by Id. It answers whether a skin is bought, marks skins bought, hands out status records and
 * picks random unbought skins. Buy saves through CharacterCollection.SaveStatus, while GetStatus
 * only adds a record in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProceduralToolkit;
using UnityEngine;

namespace TowerRunner
{
    [CreateAssetMenu]
    public class SkinDescription : ScriptableObject
    {
        public string Id;
        public Price Price;
        public GameObject Prefab;
        public Sprite Preview;
        public string Name;
    }

    [Serializable]
    public class SkinProgressData
    {
        [Serializable]
        public class SkinStatus
        {
            public string Id;
            public int Amount;
            public bool Bought;
        }
        
        public List<SkinStatus>  Skins = new List<SkinStatus>();

        public bool IsBought(string skinId)
        {
            SkinStatus status = null;
            foreach (var skin in Skins)
            {
                if (skin.Id == skinId)
                {
                    status = skin;
                    break;
                }
            }

            // A skin with no record counts as not bought.
            return status != null && status.Bought;
        }
        
        public void Buy(SkinDescription skinDescription)
        {
            var skinId = skinDescription.Id;
            SkinStatus status = null;
            foreach (var skin in Skins)
            {
                if (skin.Id == skinId)
                {
                    status = skin;
                    break;
                }
            }

            // Records stay unique per Id: an existing record is set to bought rather than
            // duplicated.
            if (status == null)
            {
                status = new SkinStatus()
                {
                    Id = skinId,
                    Bought = true
                };
                
                Skins.Add(status);
            }
            else
            {
                status.Bought = true;
            }
            
            StaticData.CharacterCollection.SaveStatus();
        }

        public SkinStatus GetStatus(SkinDescription skin)
        {
            SkinStatus status = null;
            foreach (var skinProgressData in Skins)
            {
                if (skinProgressData.Id == skin.Id)
                {
                    status = skinProgressData;
                    break;
                }
            }

            // A new record starts Amount at the price. SkinScreen counts it down by one per
            // watched ad, so Amount 3 means three views.
            if (status == null)
            {
                status = new SkinStatus()
                {
                    Id = skin.Id,
                    Amount = skin.Price.Amount,
                    Bought = false
                };
                
                Skins.Add(status);
            }

            return status;
        }

        public bool AllBought
        {
            get
            {
                // True only when every skin in the collection is bought, and also when the
                // collection is empty.
                foreach (var description in StaticData.CharacterCollection.Skins)
                {
                    if (!IsBought(description.Id))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public SkinDescription GiveRandomSkin()
        {
            SkinDescription reward = null;
            var list = new List<SkinDescription>(StaticData.CharacterCollection.Skins);
            // PopRandom takes a random entry out of the copy, so each skin is tried at most once.
            // The result is null when all skins are bought, and the returned skin is not marked
            // bought here.
            while (list.Any())
            {
                var skin = list.PopRandom();

                if (!IsBought(skin.Id))
                {
                    reward = skin;
                    break;
                }
            }

            return reward;
        }
    }
}
