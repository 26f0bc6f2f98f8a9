/*
 * Manages a nested field as a chain of dynamic field view models held in _nestedPath, keyed by
 * level with the root at level 0. The constructor either builds the root from the field itself or
 * rebuilds each saved level from a stored JSON chain of NestedFieldValue nodes. When a level's
 * item is chosen, OnNodeItemSelected asks the API for the next field and its allowed item ids. It
 * then drops deeper levels, appends the new level loaded from the local database, and raises
 * AddNewNode with the whole path so the view can redraw it. GetDynamicFieldValue folds the path
 * back into a single nested JSON value.
 */
using Autofac;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.DTO;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galdetec.App.ViewModels.DynamicFields
{
    public class NestedCustomFieldViewModel : DynamicFieldViewModel, IContainerHost
    {
        /// <summary>
        /// Raised with the full path after a selection has updated it. The empty default handler
        /// lets it be invoked with no subscribers.
        /// </summary>
        public event Action<IEnumerable<DynamicFieldViewModel>> AddNewNode = obj => { };

        private readonly IDynamicFieldManager _dynamicFieldManager;
        private readonly IDynamicFieldViewModelFactory _dynamicFieldViewModelFactory;
        private readonly IDynamicFieldValueManager _dynamicFieldValueManager;
        private readonly IConnectivityManager _connectivityManager;
        /// <summary>
        /// Assigned only in SetContainer; the offline toast depends on it.
        /// </summary>
        private IToastNotifier _toastNotifier;
        private readonly int _rootLevel = 0;
        private readonly int _nestedCustomFieldId;
        private readonly int _rootNodeId;
        private readonly bool _rootNodeIsRequired;
        private readonly int _profileId;
        private readonly int _userId;
        /// <summary>
        /// Levels of the chain, keyed by NestedFieldNodeLevel. Adding at a used level replaces that
        /// node, and trimming rebuilds the dictionary with only the levels up to a given one.
        /// </summary>
        private Dictionary<int, DynamicFieldViewModel> _nestedPath;

        public NestedCustomFieldViewModel(
            DynamicField dynamicField,
            DynamicFieldValue dynamicFieldValue,
            bool isEditable,
            int nestedCustomFieldId,
            int rootNodeId,
            IDynamicFieldManager dynamicFieldManager,
            IProfileManager profileManager,
            IDynamicFieldViewModelFactory dynamicFieldViewModelFactory,
            IDynamicFieldValueManager dynamicFieldValueManager,
            IConnectivityManager connectivityManager)
            : base(dynamicField, dynamicFieldValue, isEditable, true)
        {
            _dynamicFieldManager = dynamicFieldManager;
            _dynamicFieldViewModelFactory = dynamicFieldViewModelFactory;
            _dynamicFieldValueManager = dynamicFieldValueManager;
            _connectivityManager = connectivityManager;
            Bootstrapper.InjectContainerToHost(this);
            _nestedCustomFieldId = nestedCustomFieldId;
            _rootNodeId = rootNodeId;
            NestedFieldNodeId = rootNodeId;
            _rootNodeIsRequired = dynamicField.IsRequired;
            // The active user id from the profile manager is kept as _profileId and passed as the
            // profile to every field lookup.
            _profileId = profileManager.GetActiveUserId();
            _userId = dynamicField.UserId;
            _nestedPath = new Dictionary<int, DynamicFieldViewModel>();

            // An empty stored value means nothing was chosen yet, so only the root level exists.
            // Otherwise the value is JSON describing the saved levels.
            if (string.IsNullOrWhiteSpace(dynamicFieldValue.Value))
            {
                BuildRootNode(dynamicField, dynamicFieldValue);
            }
            else
            {
                LoadInitialData(dynamicFieldValue.Value);
            }
        }

        public override DynamicFieldValue GetDynamicFieldValue(string externalId)
        {
            DynamicFieldValue.ExternalId = externalId;
            DynamicFieldValue.Value = PersistNestedPathValues();
            // Both overloads tag the stored value as NestedFieldAPI.
            DynamicFieldValue.Type = DynamicFieldTypeEnum.NestedFieldAPI;
            return DynamicFieldValue;
        }

        public override DynamicFieldValue GetDynamicFieldValue()
        {
            DynamicFieldValue.Value = PersistNestedPathValues();
            DynamicFieldValue.Type = DynamicFieldTypeEnum.NestedFieldAPI;
            return DynamicFieldValue;
        }

        public IEnumerable<DynamicFieldViewModel> GetDynamicFieldViewModelsPath()
        {
            return _nestedPath.Values;
        }

        public bool ValidatePath()
        {
            // With the root alone, the path is valid unless the root is required and empty. With
            // more levels, each node failing IsValidNode is marked invalid and required-empty, and
            // any such node makes the result false. For example, a chosen root and level 1 with
            // level 2 still at no selection gives false, with level 2 marked.
            bool scanningLastNode = true;
            IEnumerable<DynamicFieldViewModel> path = GetDynamicFieldViewModelsPath();
            if (path.Count() == 1)
            {
                DynamicFieldViewModel rootNode = path.First();
                scanningLastNode = !rootNode.IsRequired || !string.IsNullOrWhiteSpace(rootNode.GetDynamicFieldValue().Value);
            }
            else
            {
                foreach (DynamicFieldViewModel node in path.Where(i => !i.IsValidNode()))
                {
                    scanningLastNode = false;
                    node.IsValid = false;
                    node.IsEmptyAndRequired = true;
                }
            }
            return scanningLastNode;
        }

        public void BuildRootNode(DynamicField rootDynamicField, DynamicFieldValue rootDynamicFieldValue)
        {
            // The root is built from this field and placed at level 0 with the root node id, the
            // root's own required flag and the nested field id.
            DynamicFieldViewModel viewModel = _dynamicFieldViewModelFactory.GetViewModel(rootDynamicField, rootDynamicFieldValue, true, true, false, 0, false, true);
            viewModel.NestedFieldNodeLevel = _rootLevel;
            viewModel.NestedFieldNodeId = _rootNodeId;
            viewModel.IsRequired = _rootNodeIsRequired;
            viewModel.NestedFieldId = _nestedCustomFieldId;
            AddNodeToPath(viewModel);
        }

        public void OnNodeItemSelected(int selectedItemId, int dynamicFieldId)
        {
            DynamicFieldViewModel node = _nestedPath.Values.FirstOrDefault(i => i.DynamicFieldId == dynamicFieldId);
            // An item Id of zero or less, such as the -1 no selection entry, or a field id not in
            // the path ends the path at that level instead of loading a child.
            if (node != null && selectedItemId > 0)
            {
                FindNextNode(selectedItemId, node);
            }
            else
            {
                NoValidNodeFound(node);
            }
        }

        private void LoadInitialData(string initialPath)
        {
            // The stored JSON is one NestedFieldValue whose Child links reach the deepest saved
            // level.
            NestedFieldValue node = JsonConvert.DeserializeObject<NestedFieldValue>(initialPath);
            FillPath(node);
        }

        private void FillPath(NestedFieldValue filledNode)
        {
            // A level whose field is missing locally is skipped, but its Child is still walked, so
            // deeper levels can still be restored.
            DynamicField dynamicField = _dynamicFieldManager.GetDynamicField(_profileId, filledNode.CustomFieldId);
            if (dynamicField != null)
            {
                dynamicField.UserId = _userId;
                var dynamicFieldValue = new DynamicFieldValue()
                {
                    Id = filledNode.AssignmentObjectId ?? 0,
                    DynamicFieldId = dynamicField.Id,
                    Value = filledNode.Value,
                    CodeValue = filledNode.CodeValue
                };
                DynamicFieldViewModel viewModel = _dynamicFieldViewModelFactory.GetViewModel(dynamicField, dynamicFieldValue, true, true, false);
                viewModel.NestedFieldNodeLevel = filledNode.NestedFieldNodeLevel;
                viewModel.NestedFieldNodeId = filledNode.NestedFieldNodeId;
                // This reads as (root required or path non-empty) ? true : false. The first node
                // added takes the root's flag, and every later level is required.
                viewModel.IsRequired = _rootNodeIsRequired || _nestedPath.Values.Any() ? true : false;
                // The root level shows this view model's Name; other levels keep their own field's
                // name.
                viewModel.Name = viewModel.NestedFieldNodeLevel == _rootLevel ? Name : viewModel.Name;
                AddNodeToPath(viewModel);
            }
            if (filledNode.Child != null)
            {
                FillPath(filledNode.Child);
            }
        }

        private void FindNextNode(int selectedItemId, DynamicFieldViewModel node)
        {
            if (_connectivityManager.IsNetworkAvailable)
            {
                NestedCustomFieldNextChild nextNodeInfo = GetNextNodeInfoFromApi(selectedItemId, node.NestedFieldNodeId);
                // A positive NextCustomfieldId means the chosen item has a child level. Otherwise
                // the chosen level becomes the last one.
                if (nextNodeInfo.NextCustomfieldId > 0)
                {
                    LoadNextNodeFromLocalDb(node, nextNodeInfo);
                }
                else
                {
                    RemoveChildrenOfCurrentNode(node);
                }
                DrawPath();
            }
            else
            {
                // Without network the next level cannot be resolved. The user is told, the path is
                // cut back at this level, and the selection of its last node is cleared.
                ToastNotification();
                RemoveChildrenOfCurrentNode(node);
                ResetLastSelectedNodeValue();
                DrawPath();
            }
            // Earlier validation marks are cleared after any selection, online or offline.
            ResetValidations();
        }

        private void NoValidNodeFound(DynamicFieldViewModel node)
        {
            // node is null when the field id is not in the path. Then nothing is trimmed, but the
            // last node is still cleared.
            RemoveChildrenOfCurrentNode(node);
            ResetLastSelectedNodeValue();
            DrawPath();
        }

        private void LoadNextNodeFromLocalDb(DynamicFieldViewModel node, NestedCustomFieldNextChild nextLevel)
        {
            DynamicField nextDynamicField = _dynamicFieldManager.GetDynamicField(_profileId, nextLevel.NextCustomfieldId);
            // If the child field is not found locally, the path is left as it was, deeper levels
            // included.
            if (nextDynamicField != null)
            {
                // The child's stored value is read for this view model's ExternalId so a
                // previously saved choice can be preselected.
                DynamicFieldValue fieldValue = _dynamicFieldValueManager.GetDynamicFieldValue(nextDynamicField.Id, ExternalId);
                DynamicFieldViewModel viewModel = _dynamicFieldViewModelFactory.GetViewModel(nextDynamicField, fieldValue, true, true, false);
                // Deeper levels are dropped before the child is added one level below node, using
                // the parent node id returned by the API.
                RemoveChildrenOfCurrentNode(node);
                viewModel.NestedFieldNodeLevel = node.NestedFieldNodeLevel + 1;
                viewModel.NestedFieldNodeId = nextLevel.NextParentNodeId;
                viewModel.IsRequired = true;
                viewModel.NestedFieldId = _nestedCustomFieldId;
                FilterItems(viewModel, nextLevel.ItemsToShow);
                AddNodeToPath(viewModel);
            }
        }

        private NestedCustomFieldNextChild GetNextNodeInfoFromApi(int selectedItemId, int currentNodeId)
        {
            // Runs the async API call on the thread pool and blocks until it completes, so the
            // selection flow stays synchronous.
            NestedCustomFieldNextChild nextLevel = Task.Run(async () => await _dynamicFieldManager.GetNextNodeInfoFromApi(selectedItemId, _nestedCustomFieldId, currentNodeId)).GetAwaiter().GetResult();
            return nextLevel;
        }

        private void FilterItems(DynamicFieldViewModel viewModel, IEnumerable<int> nextNodeItems)
        {
            ListDynamicFieldViewModel listViewModel = viewModel as ListDynamicFieldViewModel;
            if (listViewModel != null)
            {
                // Example: items with Ids 3, 5 and 8 and allowed ids 5 and 8 become no selection
                // (-1), 5, 8. The no selection entry is inserted whether or not the field is
                // required, and non-list view models are left unfiltered.
                listViewModel.Items = listViewModel.Items.Where(i => nextNodeItems.Contains(i.Id)).ToList();
                listViewModel.Items.Insert(0, new DynamicFieldItemViewModel()
                {
                    Id = -1,
                    Name = LiteralsHelper.GetLiteral("Picker_NoSelection"),
                    IsDetailRequired = false
                });
            }
        }

        private NestedFieldValue GetValuesByDynamicFieldType(DynamicFieldViewModel node)
        {
            // An invalid node contributes an empty value, so an invalid root makes the whole path
            // persist as an empty string.
            if (node.IsValidNode())
            {
                 return node.BuildNestedFieldValue();
            }
            return new NestedFieldValue(); 
        }

        private string PersistNestedPathValues()
        {
            IEnumerable<DynamicFieldViewModel> paths = GetDynamicFieldViewModelsPath();
            NestedFieldValue nestedPath = new NestedFieldValue();
            // The first node becomes the outer value, and each later node is attached as the Child
            // of the deepest one so far. For example, A, then B, then C gives A { Child: B {
            // Child: C } }.
            for (int currentNode = 0; currentNode < paths.Count(); currentNode++)
            {
                if (currentNode == 0)
                {
                    nestedPath = GetValuesByDynamicFieldType(paths.ElementAt(currentNode));
                }
                else
                {
                    NestValuesToCurrentNode(nestedPath, paths.ElementAt(currentNode));
                }
            }
            // Only a path whose outer node has a value is serialized; otherwise the field is
            // stored as empty.
            if (!string.IsNullOrWhiteSpace(nestedPath.Value))
            {
                return JsonConvert.SerializeObject(nestedPath);
            }
            return string.Empty;
        }

        private void AddNodeToPath(DynamicFieldViewModel nextChildViewModel)
        {
            // Indexer assignment lets a node at an already used level replace the old one instead
            // of throwing.
            _nestedPath[nextChildViewModel.NestedFieldNodeLevel] = nextChildViewModel;
        }

        private void NestValuesToCurrentNode(NestedFieldValue pathValue, DynamicFieldViewModel pathNode)
        {
            // Follows Child links recursively to append at the deepest level.
            if (pathValue.Child == null)
            {
                pathValue.Child = GetValuesByDynamicFieldType(pathNode);
            }
            else
            {
                NestValuesToCurrentNode(pathValue.Child, pathNode);
            }
        }

        private void ResetValidations()
        {
            foreach (DynamicFieldViewModel node in GetDynamicFieldViewModelsPath())
            {
                node.IsValid = true;
                node.IsEmptyAndRequired = false;
            }
        }

        private void ToastNotification()
        {
            float messageDuration = 2.5f;
            string message = LiteralsHelper.GetLiteral("CommonMobileApp_NeedInternetConnection");
            _toastNotifier.Notify(ToastNotificationType.Error, string.Empty, message, TimeSpan.FromSeconds(messageDuration));
        }

        private void ResetLastSelectedNodeValue()
        {
            // The root's selection is never reset here. With deeper levels, only the last node is
            // reset, for list and web service nodes alike.
            if (_nestedPath.Count > 1)
            {
                ListDynamicFieldViewModel listViewModel = _nestedPath.Last().Value as ListDynamicFieldViewModel;
                if (listViewModel != null)
                {
                    listViewModel.SelectedItem = null;
                    listViewModel.SelectedItemStr = string.Empty;
                }
                WebServiceDynamicFieldViewModel webServiceViewModel = _nestedPath.Last().Value as WebServiceDynamicFieldViewModel;
                if (webServiceViewModel != null)
                {
                    webServiceViewModel.SelectedItem = null;
                    webServiceViewModel.Value = string.Empty;
                    webServiceViewModel.CodeValue = string.Empty;
                }
            }
        }

        private void DrawPath()
        {
            IEnumerable<DynamicFieldViewModel> nodesToAdd = GetDynamicFieldViewModelsPath();
            // Subscribers receive the whole current path, not only the newest node.
            AddNewNode(nodesToAdd);
        }

        private void RemoveChildrenOfCurrentNode(DynamicFieldViewModel node)
        {
            if (node == null)
            {
                return;
            }
            // Keeps the levels up to and including the node's level: for a node at level 1 in a
            // path of levels 0 to 3, levels 2 and 3 are dropped.
            _nestedPath = _nestedPath.Where(i => i.Key <= node.NestedFieldNodeLevel).ToDictionary(i => i.Key, i => i.Value);
        }

        void IContainerHost.SetContainer(IContainer container)
        {
            _toastNotifier = container.Resolve<IToastNotifier>();
        }
    }
}
