/*
 * Supplies the fixed limits for the demo version, two documents and three positions, through
 * getter methods.
 */
namespace PelbeRen.PresentationLayer.Licensing
{
    class DemoVersionConstraints
    {
        readonly int _documentsCount = 2;
        readonly int _positionsCount = 3;

        public int GetDocumentsCount()
        {
            return _documentsCount;
        }

        public int GetPositionsCount()
        {
            return _positionsCount;
        }
    }
}
