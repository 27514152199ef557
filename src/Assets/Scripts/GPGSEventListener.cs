/*
 * Empty MonoBehaviour: it declares no fields or methods, so attaching it adds no behaviour.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;

public class GPGSEventListener : MonoBehaviour
{
}
