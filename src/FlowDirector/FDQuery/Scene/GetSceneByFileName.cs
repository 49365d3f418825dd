using FlowDirector.FDQuery.Base;

namespace FlowDirector.FDQuery.Scene
{
    /// <summary>
    /// The scene entry whose sceneFileName is the given one; scene stays null when there is none.
    /// </summary>
    public class GetSceneByFileName : FDQueryBase
    {
        public string fileName;
        public FlowDirectorUnityDB.TableData_Scene scene;

        public GetSceneByFileName(string fileName)
        {
            this.fileName = fileName;
        }

        public override bool Execute(FlowDirectorUnityDB db)
        {
            scene = null;
            foreach (var pair in db.table_scenes)
            {
                if (string.Equals(pair.Value.sceneFileName, fileName))
                {
                    scene = pair.Value;
                    break;
                }
            }
            return true;
        }
    }
}
