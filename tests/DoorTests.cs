using ElleLia.Core.Audio.Logic;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Interaction.Logic;
using TMPro;
using UnityEngine;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class DoorTests
    {
        [Fact]
        public void InteractingOpensTheDoorAndAgainClosesItWithSoundsAndPrompt()
        {
            Host.Reset();
            var start = new SettlementStart();
            start.Build();
            IDoorInteractable door = start.Door;
            IInteractionPlayerManager player = start.Player.GetElement<IInteractionPlayerManager>(true);
            SceneAudioManager audio = start.Scene.GetElement<SceneAudioManager>(true);
            UiElement prompt = start.Scene.GetElement<IUISceneManager>(true).InteractionPrompt.PanelElements[0];

            player.Select(door);
            start.RunFrames(1);
            Assert.Equal("Door", prompt.GetReference<TextMeshProUGUI>("Object Name").text);
            Assert.Equal("[E]", prompt.GetReference<TextMeshProUGUI>("Input Text").text);
            Assert.Equal("Open", prompt.GetReference<TextMeshProUGUI>("Action Text").text);

            Assert.True(player.Interact());
            Assert.True(door.IsOpened);
            Assert.Equal(90f, door.DetectableTransform.localEulerAngles.y, 3);
            Assert.Same(door.Config.OpenSfx, audio.Playing[audio.Playing.Count - 1].Key);
            Assert.False(player.Interact());

            start.RunFrames(2);
            Assert.Equal("Close", prompt.GetReference<TextMeshProUGUI>("Action Text").text);
            Assert.True(player.Interact());
            Assert.False(door.IsOpened);
            Assert.Equal(0f, door.DetectableTransform.localEulerAngles.y, 3);
            Assert.Same(door.Config.CloseSfx, audio.Playing[audio.Playing.Count - 1].Key);
            Assert.Same(door.DetectableTransform.gameObject, audio.Playing[audio.Playing.Count - 1].Value);
        }

        [Theory]
        [InlineData(8f, 90f)]
        [InlineData(14f, 270f)]
        public void TheDoorOpensAwayFromTheInstigator(float p_playerZ, float p_angle)
        {
            Host.Reset();
            var start = new SettlementStart();
            start.Build();
            start.Player.GameObject.transform.position = new Vector3(5f, 0f, p_playerZ);
            IInteractionPlayerManager player = start.Player.GetElement<IInteractionPlayerManager>(true);

            player.Select(start.Door);
            player.Interact();

            Assert.Equal(p_angle, start.Door.DetectableTransform.localEulerAngles.y, 3);
        }
    }
}
