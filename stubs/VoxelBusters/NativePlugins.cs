// Stand-in for the VoxelBusters native sharing plug-in (NPBinding.Sharing). No share sheet opens
// here: ShowView prints what it would show and reports the sheet as closed.
using System;

namespace VoxelBusters.NativePlugins
{
    public enum eShareResult
    {
        CLOSED,
        COMPLETED
    }

    public delegate void SharingCompletion(eShareResult _result);

    /// <summary>What the share sheets have in common: the text, the address and a screenshot flag.</summary>
    public abstract class ShareComposer
    {
        public string Text;
        public string URL;
        public bool HasScreenShot { get; private set; }

        internal abstract string ServiceName { get; }

        public void AttachScreenShot()
        {
            HasScreenShot = true;
        }
    }

    public class FBShareComposer : ShareComposer
    {
        internal override string ServiceName { get { return "Facebook"; } }
    }

    public class TwitterShareComposer : ShareComposer
    {
        internal override string ServiceName { get { return "Twitter"; } }
    }

    public class Sharing
    {
        public void ShowView(ShareComposer composer, SharingCompletion onCompletion)
        {
            Console.WriteLine("Share sheet: " + composer.ServiceName + ", text \"" + composer.Text + "\", url " +
                composer.URL + ", screenshot " + (composer.HasScreenShot ? "attached" : "none"));
            if (onCompletion != null)
            {
                onCompletion(eShareResult.CLOSED);
            }
        }
    }

    public static class NPBinding
    {
        public static readonly Sharing Sharing = new Sharing();
    }
}
