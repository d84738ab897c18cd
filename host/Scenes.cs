// The host's part of Unity: the builders of the game's three scenes. The scenes themselves are not written; each
// builder creates the scene's objects and components, applies the scene data from src/Data (SceneData.cs), and lets
// the blank scene fill the rest (see stubs/UnityEngine/StandIn/Blank.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace Host
{
    public static class Scenes
    {
        public const string Start = "start";
        public const string Splash = "splash";
        public const string Gameplay = "gameplay";

        static readonly Assembly game = Assembly.Load("Game");

        /// <summary>Components of the gameplay scene that are not singletons of the scene: the game only creates them
        /// from prefabs (MatchData), or they belong to a test scene or to an unused networking layer.</summary>
        static readonly string[] notInScene = { "MatchData", "PhotonManager", "CustomNetworkManager" };

        /// <summary>The order in which the singletons stand in the scene (their Awakes run in this order); the
        /// remaining ones follow by name.</summary>
        static readonly string[] firstInScene =
        {
            "Generation", "SoundController", "GameManager", "EventController", "EventController2", "EventController3",
            "GamePlayController", "ActiveTacticController", "BallSimulating", "TutorialController", "MultiplayerManager",
            "TournamentOnlineController", "DoubleVSDoubleController", "Purchaser",
        };

        /// <summary>Scene components without a static instance that the game reaches all the same (the store).</summary>
        static readonly string[] alsoInScene = { "Purchaser" };

        /// <summary>Components that need a PhotonView beside them.</summary>
        static readonly string[] withPhotonView = { "MultiplayerManager", "TournamentOnlineController", "DoubleVSDoubleController" };

        public static void Register()
        {
            SceneManager.RegisterBuilder(Start, 0, BuildStart);
            SceneManager.RegisterBuilder(Splash, 1, BuildSplash);
            SceneManager.RegisterBuilder(Gameplay, 2, BuildGameplay);
        }

        public static Type GameType(string name)
        {
            return game.GetType(name) ?? typeof(GameObject).Assembly.GetTypes().FirstOrDefault(t => t.Name == name)
                   ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
        }

        static GameObject Object(string name, params string[] components)
        {
            var go = Engine.NewBlank(name);
            foreach (var c in components)
            {
                var t = GameType(c);
                if (t == null) throw new InvalidOperationException("No component type " + c);
                go.AddComponent(t);
            }
            return go;
        }

        static void BuildStart(Scene scene)
        {
            Object("AutoLoad0", "AutoLoad0");
            SceneData.Apply(Start);
        }

        static void BuildSplash(Scene scene)
        {
            Object("FlashScreenLoad", "FlashScreenLoad");
            SceneData.Apply(Splash);
        }

        /// <summary>Every component of the game with a static instance (and the store), each on its own object.</summary>
        public static IEnumerable<Type> GameplaySingletons()
        {
            var singletons = game.GetTypes()
                .Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !notInScene.Contains(t.Name))
                .Where(t => t.GetField("instance", BindingFlags.Public | BindingFlags.Static)?.FieldType == t || alsoInScene.Contains(t.Name))
                .ToList();
            return singletons.OrderBy(t => Array.IndexOf(firstInScene, t.Name) is int i && i >= 0 ? i : firstInScene.Length)
                .ThenBy(t => t.Name, StringComparer.Ordinal);
        }

        static void BuildGameplay(Scene scene)
        {
            foreach (var t in GameplaySingletons())
            {
                var go = Engine.NewBlank(t.Name);
                if (withPhotonView.Contains(t.Name)) go.AddComponent(GameType("PhotonView"));
                go.AddComponent(t);
            }
            Engine.FillPending();
            SceneData.Apply(Gameplay);
        }
    }
}
