/*
 * The three kinds of objective: timed races, challenge races and secrets.
 */
namespace Objectives
{
public enum ObjectiveType { TimedGate, ChallengeGate, Secret }
}
