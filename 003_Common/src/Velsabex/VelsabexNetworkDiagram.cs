/*
 * Links a criterion id with diagram data and a VelsabexNetwork. The constructor fills only the id
 * and the data, so Network stays null until a caller assigns it through the property.
 */
namespace Common.Velsabex
{
    public class VelsabexNetworkDiagram
    {
        private string    _criterionId;
        private string    _diagramData;
        private ObleRo.DataStructure.VelsabexNetwork _network;

        public string CriterionId { get => _criterionId; set => _criterionId = value; }
        public string DiagramData { get => _diagramData; set => _diagramData = value; }
        public ObleRo.DataStructure.VelsabexNetwork Network { get => _network; set => _network = value; }

        public VelsabexNetworkDiagram(string id, string data)
        {
            CriterionId = id;
            DiagramData = data;
        }
    }
}
