/*
 * Advances a locally played turn without a server. ProgressGame builds a new turn config from the
 * old one and applies the turn results to it by reflection. Copy sections overwrite persisted game
 * and player state field by field, and aggregate sections append list items. The turn flags then
 * rotate one seat forward among the occupied seats. Fields match only when both name and type are
 * equal, and any failure in ProgressGame is logged and rethrown as a plain Exception.
 */
using UnityEngine;
using System;
using System.Reflection;
using JsonFx.Json;

namespace Cymetec
{

public class LocalPlay
{
    /// <summary>
    /// The parameterless GetFields returns public fields, static ones included, so properties and
    /// non-public fields never take part.
    /// </summary>
    static FieldInfo[] GetFields(object obj)
    {
        return obj.GetType().GetFields();
    }

    static bool ObjectContainsFieldName(object obj, string name)
    {
        FieldInfo[] fields = GetFields(obj);
        for (int i = 0; i < fields.Length; i++)
        {
            if (fields[i].Name == name)
            {
                return true;
            }
        }

        return false;
    }

    static void LogObjectFields(object obj)
    {
        Console.WriteLine(obj.GetType().ToString());
        FieldInfo[] fields = GetFields(obj);
        for (int i = 0; i < fields.Length; i++)
        {
            Console.WriteLine(fields[i].Name + " - " + fields[i].FieldType.ToString());
        }
    }
	
    /// <summary>
    /// Returns the first player whose IsPlayersTurn is true, and throws on a null config, an empty
    /// list, or no player holding the turn, so it never returns null.
    /// </summary>
    static OptimizedPlayer GetCurrentPlayer(OptimizedTurnConfig oldConfig)
    {
        if (oldConfig == null)
        {
            throw new System.ArgumentNullException("null oldConfig");
        }
		
        var players = oldConfig.Players;
        if (players.Count == 0)
        {
            throw new System.ArgumentException("0 players");
        }
		
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].IsPlayersTurn == true)
            {
                return players[i];
            }
        }
        throw new System.InvalidOperationException("couldnt find current player");
    }
	
    /// <summary>
    /// Returns unchanged when either object is null. A non-null aggregateFieldName limits appending
    /// to that one field, while null lets every matching list field append.
    /// </summary>
    static void AggregateProperties(
        object target,
        object source,
        string aggregateFieldName)
    {
        Console.WriteLine("----AggregateProperties----");
        if (target == null)
        {
            Console.WriteLine("target is null");
            return;
        }
        if (source == null)
        {
            Console.WriteLine("source is null");
            return;
        }
        LogObjectFields(target);
        LogObjectFields(source);
		
        PerformActionOnMatchingFields(target, source, false, aggregateFieldName);
    }
	
    static void CopyProperties(
        object target,
        object source)
    {
        Console.WriteLine("------CopyProperties-------");
        if (target == null)
        {
            Console.WriteLine("target is null");
            return;
        }
        if (source == null)
        {
            Console.WriteLine("source is null");
            return;
        }
        LogObjectFields(target);
        LogObjectFields(source);
		
        PerformActionOnMatchingFields(target, source, true, null);
    }	
	
    /// <summary>
    /// For each source field, scans every target field for one with the same name and the exact
    /// same type, then either assigns it (copy) or appends to it (aggregate). Example: a target
    /// Scores list holding [5] and a source Scores holding [3, 4] gives [5, 3, 4].
    /// </summary>
    static void PerformActionOnMatchingFields(
        object target,
        object source,
        bool copy,
        string aggregateFieldName)
    {
        FieldInfo fieldInfo;
        FieldInfo[] targetFields = GetFields(target);
		
        foreach (var sourceFieldInfo in GetFields(source))
        {
            for (int i = 0; i < targetFields.Length; ++i)
            {
                fieldInfo = targetFields[i];
                if (sourceFieldInfo.Name == fieldInfo.Name &&
                    sourceFieldInfo.FieldType == fieldInfo.FieldType)
                {
                    if (copy)
                    {
                        Console.WriteLine("copy matching field - " + sourceFieldInfo.Name + " - " + sourceFieldInfo.FieldType.ToString());
                        fieldInfo.SetValue(target, sourceFieldInfo.GetValue(source));
                    }
                    else
                    {
                        Console.WriteLine("aggregate matching field - " + sourceFieldInfo.Name + " - " + sourceFieldInfo.FieldType.ToString());
                        if (aggregateFieldName != null && fieldInfo.Name != aggregateFieldName)
                        {
                            continue;
                        }

                        // A target field whose value is null or not a list is skipped, and no list
                        // is created for it.
                        System.Collections.IList targList = fieldInfo.GetValue(target) as System.Collections.IList;
                        if (targList == null)
                        {
                            continue;
                        }

                        System.Collections.IList sourceList = (System.Collections.IList)sourceFieldInfo.GetValue(source);
                        if (sourceList == null)
                        {
                            continue;
                        }
						
                        // Items are appended in source order and duplicates are kept, so applying
                        // the same results twice doubles the entries.
                        for (int j = 0; j < sourceList.Count; ++j)
                        {
                            targList.Add(sourceList[j]);
                        }					
                    }
                }
            }
        }
    }
	
    public static OptimizedTurnConfig ProgressGame(OptimizedTurnConfig oldConfig, OptimizedTurnResults results)
    {
        OptimizedTurnConfig newConfig = new OptimizedTurnConfig(oldConfig);
        try
        {
            GameStateCopy gameStateCopy = results.UpdateGameState.Copy;
            GameStateAggregate gameStateAggregate = results.UpdateGameState.Aggregate;
			
            // Copy runs before aggregate, because a copied list field would replace the list that
            // the aggregate step has just appended to.
            CopyProperties(newConfig.PersistedGameState, gameStateCopy);
            AggregateProperties(newConfig.PersistedGameState, gameStateAggregate, null);
			
            // The player is found before the rotation below, so the player-state updates go to the
            // seat that holds the turn in the config at this point.
            OptimizedPlayer player = GetCurrentPlayer(newConfig);
            PlayerStateCopy playerStateCopy = results.UpdatePlayerState.Copy;
            PlayerStateAggregate playerStateAggregate = results.UpdatePlayerState.Aggregate;
			
            CopyProperties(player.PersistedPlayerState, playerStateCopy);
            // The results object itself is aggregated, limited to its Scores field, so the turn's
            // scores are appended to the player's persisted Scores when both match by name and
            // type.
            AggregateProperties(player.PersistedPlayerState, results, "Scores");
            AggregateProperties(player.PersistedPlayerState, playerStateAggregate, null);

            // Advance players
            Player ply;
            var players = newConfig.GetPlayers();
            if (players != null && players.Count > 0)
            {
                // The carry starts with the last seat's flags and is then replaced with the last
                // occupied seat's flags, so the first occupied seat inherits from the last one and
                // the rotation wraps.
                bool turn = players[players.Count - 1].IsPlayersTurn;
                bool device = players[players.Count - 1].IsDevice;
                for(int i=players.Count-1; i>=0; --i)
                {
                  if (players[i].PlayerId == PlayerIDStrings.INVALID_PLAYER_ID)
                  {
                     continue;
                  }

                  turn = players[i].IsPlayersTurn;
                  device = players[i].IsDevice;
                  break;
                }

                // Each occupied seat takes the carried flags and passes its own on. Example:
                // occupied seats A, B, C with turn false, true, false start by carrying C's false,
                // which gives A false, B false and C true, so the turn moves from B to C.
                for (int i = 0; i < players.Count; ++i)
                {
                    ply = players[i];
                    if (ply.PlayerId == PlayerIDStrings.INVALID_PLAYER_ID)
                    {
                        continue;
                    }

                    bool cur_turn = ply.IsPlayersTurn;
                    bool cur_device = ply.IsDevice;

                    ply.IsPlayersTurn = turn;
                    ply.IsDevice = device;

                    turn = cur_turn;
                    device = cur_device;
                }
            }

            // The turn index grows by one per call, and the winner and status come straight from
            // the results.
            newConfig.CurrentTurnIndex = newConfig.CurrentTurnIndex + 1;
            newConfig.WinningPlayerId = results.WinningPlayerId;
            newConfig.DeviceGameStatus = results.DeviceGameStatus;
        } catch (Exception e) {
            // The original exception survives only in this log entry, and the rethrown Exception
            // carries a fixed message.
            Debug.LogError(e.ToString());
            throw new Exception("Failed to progress game");
        }

        return newConfig;
    }
}

}
