/*
 * Holds the game's card catalog as five inspector-filled lists and answers lookups over their
 * combined contents. GameCardList builds the combined list on first access and caches it. Every
 * query walks that cache in order, so single-card lookups return the first match. Those return
 * null when nothing matches, while the list-returning queries return an empty list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GameCardView : OmniverseEntity
{
    private List<GameCard> m_gameCardList;

    public List<GameCard> AttackCardList;
    public List<GameCard> AlienCardList;
    public List<GameCard> PrototoolCardList;
    public List<GameCard> ConsumableCardList;
    public List<GameCard> TrinketCardList;

	/// <summary>
	/// Concatenates attack, alien, prototool, consumable and trinket cards in that order. Once
	/// built, it does not see later edits to the five source lists. Assigning null makes the next
	/// get rebuild it.
	/// </summary>
	public List<GameCard> GameCardList
	{
		get
		{
			if(m_gameCardList == null)
			{
				m_gameCardList = new List<GameCard>();
				foreach(GameCard card in AttackCardList)
				{
					m_gameCardList.Add(card);
				}
				
				foreach(GameCard card in AlienCardList)
				{
					m_gameCardList.Add(card);
				}
				
				foreach(GameCard card in PrototoolCardList)
				{
					m_gameCardList.Add(card);
				}
				
				foreach(GameCard card in ConsumableCardList)
				{
					m_gameCardList.Add(card);
				}
				
				foreach(GameCard card in TrinketCardList)
				{
					m_gameCardList.Add(card);
				}
			}
			
			return m_gameCardList;
		}
		set{m_gameCardList = value;}
	}

    public List<T> GetCardsFromType<T>() where T : GameCard
    {
        var matches = new List<T>();
        // The predicate always returns false, so Find visits every card and serves only to collect
        // those of type T.
        GameCardList.Find(it =>
        {
            if (it is T) matches.Add((T)it);
            return false;
        });
        return matches;
    }

    public List<GameCard> GetCards(GameCardType p_type)
    {
        var l_cards = new List<GameCard>();

        foreach (var l_card in GameCardList)
        {
            // Skips cards flagged ComingSoon and drops repeated references, so a card listed twice
            // appears once.
            if (l_card.Category == p_type && 
                !l_cards.Contains(l_card) &&
                !l_card.ComingSoon)
            {

                l_cards.Add(l_card);
            }
        }
       
        return l_cards;
    }

    public List<GameCard> GetCards(CorruptedDataType p_type)
    {
        var l_cards = new List<GameCard>();

        foreach (var l_card in GameCardList)
        {
            // Unlike the category overload, this one filters out neither ComingSoon cards nor
            // duplicates.
            if (l_card.CorruptedDataFamily == p_type)
            {
                l_cards.Add(l_card);
            }
        }

        return l_cards;
    }

    public AttackCard GetAttackCard(CharacterType p_char, AttackType p_attack)
    {
        foreach (var l_card in GameCardList)
        {
            if (!(l_card is AttackCard)) continue;

            var l_attackCard = (AttackCard)l_card;
            if (l_attackCard.Player == p_char && l_attackCard.Type == p_attack) return l_attackCard;
        }

        return null;
    }

    public ConsumableCard GetConsumableCard(ConsumableCardType p_type, ConsumableID p_id)
    {
        foreach (var l_card in GameCardList)
        {
            if (!(l_card is ConsumableCard)) continue;

            var l_bonusCard = (ConsumableCard)l_card;
            // A consumable matches only when both its Type and its ID equal the arguments.
            if (l_bonusCard.Type == p_type && l_bonusCard.ID == p_id) return l_bonusCard;
        }

        return null;
    }

    public List<AlienCard> GetAlienCards()
    {
        var l_list = new List<AlienCard>();

        foreach (var l_card in GameCardList)
        {
            if (!(l_card is AlienCard)) continue;
           
            l_list.Add((AlienCard)l_card);
        }

        return l_list;
    }

    public AlienCard GetAlienCard(CharacterType p_type)
    {
        foreach (var l_card in GameCardList)
        {
            if (!(l_card is AlienCard)) continue;

            var l_alienCard = (AlienCard)l_card;
            if (l_alienCard.Type == p_type) return l_alienCard;
        }

        return null;
    }

    public ProtoToolCard GetProtoToolCard(ProtoToolType p_type)
    {
        foreach (var l_card in GameCardList)
        {
            if (!(l_card is ProtoToolCard)) continue;

            var l_protoCard = (ProtoToolCard)l_card;
            if (l_protoCard.Type == p_type) return l_protoCard;
        }

        return null;
    }

    public TrinketCard GetBenTrinketCard(BenSpecialTrinketID p_type)
    {
        foreach (var l_card in GameCardList)
        {
            if (!(l_card is TrinketCard)) continue;
            // Ben trinkets are the TrinketCards whose Type is Ben10, and their BenTrinket field is
            // the one compared.
            if (((TrinketCard)l_card).Type != CharacterType.Ben10) continue;

            var l_alienCard = (TrinketCard)l_card;
            if (l_alienCard.BenTrinket == p_type) return l_alienCard;
        }

        return null;
    }

    public TrinketCard GetRookTrinketCard(RookSpecialTrinketID p_type)
    {
        foreach (var l_card in GameCardList)
        {
            if (!(l_card is TrinketCard)) continue;
            // Rook trinkets are TrinketCards with Type Rook, compared on RookTrinket.
            if (((TrinketCard)l_card).Type != CharacterType.Rook) continue;

            var l_alienCard = (TrinketCard)l_card;
            if (l_alienCard.RookTrinket == p_type) return l_alienCard;
        }

        return null;
    }

    public TrinketCard GetGenericTrinketCard(GenericTrinketID p_type)
    {
        foreach (var l_card in GameCardList)
        {
            if (!(l_card is TrinketCard)) continue;
            // Generic trinkets are those with Type None, compared on GenericTrinket.
            if (((TrinketCard)l_card).Type != CharacterType.None) continue;

            var l_alienCard = (TrinketCard)l_card;
            if (l_alienCard.GenericTrinket == p_type) return l_alienCard;
        }

        return null;
    }
}
