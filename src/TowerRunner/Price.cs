/*
 * Cost of a skin: depending on PriceType, Amount is read as rubins, a level to reach or a number
 * of ad views.
 */
using System;
using UnityEngine;

namespace TowerRunner
{
    public enum PriceType
    {
        Money,
        Level,
        Ads,
    }
    
    /// <summary>
    /// cena
    /// </summary>
    [System.Serializable]
    public class Price
    {
        public int Amount;
        public PriceType PriceType;
    }
}
