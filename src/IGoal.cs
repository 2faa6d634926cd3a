/*
 * Declares a goal contract exposing counts, a needed amount, turn counts, colour and sprites, plus
 * methods to display itself, tally points and bonuses, and start or rewind turns.
 */
using UnityEngine;
using UnityEngine.UI;

public interface IGoal
{
    int count { get; }
    int amountNeeded { get; }
    int rawCount { get; }
    int turnCount { get; }
    int rawTurnCount { get; }
    Color color { get; }
    Sprite sprite { get; }
    Sprite largeSprite { get; }
    bool complete { get; }
    void SetDisplay(UIGoalImage i);
    void CountPoints(int p, int r);
    void CountBonus(int b);
    void StartTurn();
    void Rewind();
}
