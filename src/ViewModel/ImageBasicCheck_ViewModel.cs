/*
 * Builds a three-level tree of graphic element codes from the image basic list query, filters it
 * by keyword and writes the ticked codes into another view model. The constructor loads the whole
 * tree at once: one request for the top level, then one request per first-level and per
 * second-level code, numbering nodes in creation order. Nodes with children show a text label
 * (TxBxVisibility) and leaves show a checkbox (CbxVisibility). SearchTreeviewItem hides leaves and
 * labels that do not match, and ResInitValue collapses the tree, restores those visibilities and
 * can clear ticks. CommitImgTypeBtn gathers every ticked leaf and merges the codes into
 * SBSB_ViewModel.Instance.ImgBasic when Requester is 0 or SBCX_ViewModel.Instance.Content when it
 * is 1.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using NordaRo.Class;
using NordaRo.Models;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace NordaRo.ViewModel
{
    public class ImageBasicCheck_ViewModel : ViewModelBase
    {
        /// <summary>
        /// 静态化
        /// </summary>
        public static ImageBasicCheck_ViewModel Instance { get; set; }

        /// <summary>
        /// Root list of first-level nodes; search and reset change the nodes in place instead of
        /// rebuilding the list, so the node objects bound to the view stay the same.
        /// </summary>
        private List<GraphicElementModel> graEleTreeNodeList;
        /// <summary>
        /// requester selects where CommitImgTypeBtn writes: 0 (the default) targets the SBSB view
        /// model, 1 the SBCX view model.
        /// </summary>
        public ImageBasicCheck_ViewModel(int requester = 0)
        {
            // The tree is loaded synchronously, with one request for every first- and second-level
            // code, before the commands and Instance are set.
            InitGraphicElement();
            SearchCommand = new RelayCommand<string>(SearchTreeviewItem);
            CommitImgTypeBtnCommand = new RelayCommand(CommitImgTypeBtn);
			Instance = this;
            Requester = requester;
        }

        public int Requester { get; set; }
		
		public List<GraphicElementModel> GraEleTreeNodeList
        {
            get => graEleTreeNodeList;
            set
            {
                graEleTreeNodeList = value;
                RaisePropertyChanged("GraEleTreeNodeList");
            }
        }
		
        /// <summary>
        /// 初始化图形要素
        /// </summary>
        private void InitGraphicElement()
        {
            // Assigned to the field directly, so no change notification is raised; it runs from
            // the constructor, before any binding can read the property.
            graEleTreeNodeList = new List<GraphicElementModel>();
			
			List<GraphicElementModel> firGraEleList, secGraEleList;
			
            // Ids are handed out in creation order. Example: the first top node takes 1, its first
            // child 2, that child's two leaves 3 and 4, the next child 5. A parent takes its id
            // before its children are fetched, so it is always smaller than theirs.
            int nextNodeID = 1;
            int firstNodeID, secondNodeID;
            // The first call passes empty arguments; each later call passes a node's imageCode,
            // and its data array becomes that node's children.
            string FirstParent = QueryAPI.ImageBasicListAPI("", "", "");
            JObject first_JObject = JObject.Parse(FirstParent);
            // The tree is built only when the top-level reply has status 1; otherwise the list
            // stays empty and search and commit do nothing.
            if (Convert.ToInt32(first_JObject["status"].ToString())==1)
            {
                JArray first_JArray = JArray.Parse( first_JObject["data"].ToString());
                for (int f = 0; f < first_JArray.Count(); f++)//第一级节点循环
                {
                    firstNodeID = nextNodeID++;
                    string SecondParent = QueryAPI.ImageBasicListAPI(first_JArray[f]["imageCode"].ToString(), "", "");
                    JObject second_JObject = JObject.Parse(SecondParent);
                    JArray second_JArray = JArray.Parse(second_JObject["data"].ToString());

                    firGraEleList = new List<GraphicElementModel>();
                    for (int s = 0; s < second_JArray.Count(); s++)//第二级节点循环
                    {
                        secondNodeID = nextNodeID++;
                        string ThirdSecond = QueryAPI.ImageBasicListAPI(second_JArray[s]["imageCode"].ToString(), "", "");
                        JObject third_JObject = JObject.Parse(ThirdSecond);
                        JArray third_JArray = JArray.Parse(third_JObject["data"].ToString());

                        secGraEleList = new List<GraphicElementModel>();
                        for (int t = 0; t < third_JArray.Count(); t++)//第三级节点循环
                        {
                            // Third-level nodes are always leaves: checkbox shown, label hidden,
                            // no ChildNodes list.
                            secGraEleList.Add(new GraphicElementModel()
                            {
                                ParentID = secondNodeID,
                                NodeID = nextNodeID++,
                                NodeName = third_JArray[t]["imageCode"].ToString() + " " + third_JArray[t]["imageName"]?.ToString(),
                                ImageCode = third_JArray[t]["imageCode"].ToString(),
                                CbxVisibility = Visibility.Visible,
                                TxBxVisibility = Visibility.Collapsed,
                            });
                        }

                        firGraEleList.Add(new GraphicElementModel()
                        {
                            ParentID = firstNodeID,
                            NodeID = secondNodeID,
                            NodeName = second_JArray[s]["imageCode"].ToString() + " " + second_JArray[s]["imageName"]?.ToString(),
                            ImageCode = second_JArray[s]["imageCode"].ToString(),
                            CbxVisibility = third_JArray.Count()>0 ? Visibility.Collapsed : Visibility.Visible,
                            TxBxVisibility = third_JArray.Count()>0 ? Visibility.Visible : Visibility.Collapsed,
                            ChildNodes= secGraEleList
                        });
                    }

                    // Top nodes use ParentID 0, and like second-level nodes they become a checkbox
                    // leaf when their children list is empty.
                    graEleTreeNodeList.Add(new GraphicElementModel()
                    {
                        ParentID = 0,
                        NodeID = firstNodeID,
                        NodeName = first_JArray[f]["imageCode"].ToString() + " " + first_JArray[f]["imageName"]?.ToString(),
                        ImageCode = first_JArray[f]["imageCode"].ToString(),
                        CbxVisibility = second_JArray.Count() > 0 ? Visibility.Collapsed : Visibility.Visible,
                        TxBxVisibility = second_JArray.Count() > 0 ? Visibility.Visible : Visibility.Collapsed,
                        ChildNodes = firGraEleList,
                    });
                }
            }
        }

        /// <summary>
        /// 重置初始值
        /// </summary>
        public void ResInitValue(bool ResChecked = false, int requester = 0)
        {
            // Collapses every node and restores the visibilities that a search may have hidden;
            // ticks are cleared only when ResChecked is true.
            foreach (GraphicElementModel firstNode in graEleTreeNodeList)//清空和初始化
            {
                if (firstNode.IsExpanded)
                    firstNode.IsExpanded = false;
                // First-level nodes with children get their label back; one with no children
                // keeps the checkbox it was built with.
                if (firstNode.ChildNodes.Count() > 0 && firstNode.TxBxVisibility == Visibility.Collapsed)
                    firstNode.TxBxVisibility = Visibility.Visible;
                else if (firstNode.ChildNodes.Count() == 0 && ResChecked && firstNode.IsChecked)
                    firstNode.IsChecked = false;

                foreach (GraphicElementModel secondNode in firstNode.ChildNodes)
                {
                    if (secondNode.IsExpanded)
                        secondNode.IsExpanded = false;
                    // Third-level children are re-shown and, on a full reset, unticked; a
                    // second-level leaf gets its own checkbox back.
                    if (secondNode.ChildNodes != null && secondNode.ChildNodes.Count() > 0)
                    {
                        if (secondNode.TxBxVisibility == Visibility.Collapsed)
                            secondNode.TxBxVisibility = Visibility.Visible;
                        foreach (GraphicElementModel thirdNode in secondNode.ChildNodes)
                        {
                            if (thirdNode.CbxVisibility == Visibility.Collapsed)
                                thirdNode.CbxVisibility = Visibility.Visible;
                            if (ResChecked && thirdNode.IsChecked)
                                thirdNode.IsChecked = false;
                        }
                    }
                    else
                    {
                        if (secondNode.CbxVisibility == Visibility.Collapsed)
                            secondNode.CbxVisibility = Visibility.Visible;
                        if (ResChecked && secondNode.IsChecked)
                            secondNode.IsChecked = false;
                    }
                }
            }
            // Requester changes only on a full reset, so the plain reset done for an empty keyword
            // keeps the current target.
            if (ResChecked)
                Requester = requester;
        }

        #region 搜索树视图匹配子项
        /// <summary>
        /// 搜索
        /// </summary>
        public RelayCommand<string> SearchCommand { get; set; }
        private void SearchTreeviewItem(string keyword)
        {
            if (graEleTreeNodeList != null && graEleTreeNodeList.Count() > 0)
            {
                // Spaces are removed from the keyword and from the node names it is matched with.
                if (keyword != null)
                    keyword = keyword.Replace(" ", "");
                // A null or empty keyword (including one made only of spaces) runs a plain reset:
                // visibilities are restored, the tree collapses, and ticks are kept.
                if (keyword == null || keyword == "")
                {
                    ResInitValue();
                    return;
                }

                // Only leaf names are tested, never the names of parent nodes; a parent's label
                // stays visible only if a leaf below it matches. Matching is a case-sensitive
                // substring test. Example: keyword "A1" matches leaf "A1 Star", so that leaf's
                // checkbox shows and its second- and first-level parents show their labels and
                // expand.
                foreach (GraphicElementModel firstNode in graEleTreeNodeList)
                {
                    bool firNodeComp = false;//匹配标记
                    foreach (GraphicElementModel secondNode in firstNode.ChildNodes)
                    {
                        if (secondNode.ChildNodes != null && secondNode.ChildNodes.Count() > 0)//处理多个匹配子项
                        {
                            bool secNodeComp = false;
                            foreach (GraphicElementModel thirdNode in secondNode.ChildNodes)
                            {
                                if (thirdNode.NodeName.Replace(" ", "").Contains(keyword))
                                {
                                    if (!firNodeComp)
                                        firNodeComp = true;
                                    if (!secNodeComp)
                                        secNodeComp = true;
                                    if (thirdNode.CbxVisibility == Visibility.Collapsed)
                                        thirdNode.CbxVisibility = Visibility.Visible;
                                    // Expansion is only ever switched on here; nodes opened by an
                                    // earlier keyword stay open until ResInitValue runs.
                                    if (!secondNode.IsExpanded)
                                        secondNode.IsExpanded = true;
                                    if (!firstNode.IsExpanded)
                                        firstNode.IsExpanded = true;
                                }
                                else
                                {
                                    // Non-matching leaves lose their checkbox visibility but keep
                                    // their ticked state, so hidden ticks are still collected by
                                    // CommitImgTypeBtn.
                                    if (thirdNode.CbxVisibility == Visibility.Visible)
                                        thirdNode.CbxVisibility = Visibility.Collapsed;
                                }
                            }
                            if (secNodeComp)
                            {
                                if (secondNode.TxBxVisibility == Visibility.Collapsed)
                                    secondNode.TxBxVisibility = Visibility.Visible;
                            }
                            else
                            {
                                if (secondNode.TxBxVisibility == Visibility.Visible)
                                    secondNode.TxBxVisibility = Visibility.Collapsed;
                            }
                        }
                        else//处理单个匹配子项
                        {
                            // A second-level node without children is matched on its own name, the
                            // same way as a third-level leaf.
                            if (secondNode.NodeName.Replace(" ", "").Contains(keyword))//搜索
                            {
                                if (!firNodeComp)
                                    firNodeComp = true;
                                if (secondNode.CbxVisibility == Visibility.Collapsed)
                                    secondNode.CbxVisibility = Visibility.Visible;
                                if (!firstNode.IsExpanded)
                                    firstNode.IsExpanded = true;
                            }
                            else
                            {
                                if (secondNode.CbxVisibility == Visibility.Visible)
                                    secondNode.CbxVisibility = Visibility.Collapsed;
                            }
                        }
                    }
                    // First-level leaves with no children are never tested, and their checkbox is
                    // never hidden by a search.
                    if (firNodeComp)
                    {
                        if (firstNode.TxBxVisibility == Visibility.Collapsed)
                            firstNode.TxBxVisibility = Visibility.Visible;
                    }
                    else
                    {
                        if (firstNode.TxBxVisibility == Visibility.Visible)
                            firstNode.TxBxVisibility = Visibility.Collapsed;
                    }
                }
            }
        }
        #endregion

        #region 商标/查询 确定布局方法
        /// <summary>
        /// 确认已选内容的图形要素
        /// </summary>
        public RelayCommand CommitImgTypeBtnCommand { get; set; }
        /// <summary>
        /// 确认已选内容的图形要素
        /// </summary>
        private void CommitImgTypeBtn()
        {
            // Every ticked leaf at any level is collected, whether or not the current search shows
            // it.
            if (graEleTreeNodeList != null && graEleTreeNodeList.Count() > 0)//获取已选的图形要素列表
            {
                List<string> contentCheckedList = new List<string>();//已选内容列表
                foreach (GraphicElementModel firstNode in graEleTreeNodeList)
                {
                    // A first-level node with no children is a leaf with its own checkbox.
                    if (firstNode.ChildNodes.Count() == 0 && firstNode.IsChecked)
                        contentCheckedList.Add(firstNode.ImageCode);
                    foreach (GraphicElementModel secondNode in firstNode.ChildNodes)
                    {
                        if (secondNode.ChildNodes != null && secondNode.ChildNodes.Count() > 0)//处理多个匹配子项
                        {
                            foreach (GraphicElementModel thirdNode in secondNode.ChildNodes)
                            {
                                if (thirdNode.IsChecked)
                                    contentCheckedList.Add(thirdNode.ImageCode);
                            }
                        }
                        else//处理单个匹配子项
                        {
                            if (secondNode.IsChecked)
                                contentCheckedList.Add(secondNode.ImageCode);
                        }
                    }
                }

                // If nothing is ticked, neither target is changed; a Requester other than 0 or 1
                // also writes nothing.
                if (contentCheckedList.Count() > 0)
                {
                    if (Requester == 0)
                    {
                        // The existing value is split on ';' and joined with the new codes through
                        // Union, which drops duplicates and keeps the existing codes first.
                        // Example: "A;B" with ticked B and C gives "A;B;C".
                        SBSB_ViewModel.Instance.ImgBasic = string.IsNullOrWhiteSpace(SBSB_ViewModel.Instance.ImgBasic) ? string.Join(";", contentCheckedList) : string.Join(";", SBSB_ViewModel.Instance.ImgBasic.Split(';').Union(contentCheckedList));//已选内容
                    }
                    else if (Requester == 1)
                    {
                        // Content is merged the same way, so ticking codes that are already
                        // present changes nothing.
                        SBCX_ViewModel.Instance.Content = string.IsNullOrWhiteSpace(SBCX_ViewModel.Instance.Content) ? string.Join(";", contentCheckedList) : string.Join(";", SBCX_ViewModel.Instance.Content.Split(';').Union(contentCheckedList));//已选内容
                    }
                }
            }
        }
        #endregion
    }
}
