using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace GameTests
{
    public class BootTests
    {
        static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        [Fact]
        public void SplashFadesInThenStartsTheLogo()
        {
            var run = new GameRun(toMainMenu: false);
            run.Wait(0.1f);
            var splash = run.Get<ScSplashController>();
            CanvasGroup canvas = Field<CanvasGroup>(splash, "screenCanvasGroup");
            Animator logo = Field<Animator>(splash, "animLogo");
            run.Wait(0.4f);
            Assert.InRange(canvas.alpha, 0.3f, 0.8f);
            Assert.False(logo.IsTriggerSet("startLogo"));
            run.Wait(0.7f);
            Assert.Equal(0f, canvas.alpha);
            // the trigger started the logo clip, whose end event (ScSplashAnimReceiver) fades out and loads the menu loader
            Assert.True(run.game.WaitUntil(() => SceneManager.GetSceneByName("MenuLoader").isLoaded, 5f));
            Assert.Equal(1f, canvas.alpha);
        }
    }
}
