/*
 * Holds a node in a parent/child tree. Each node owns a child list created on first use, points
 * back to its parent, and pushes its enabled and visible flags down to its subtree. Children are
 * attached only through AddChildNode or InsertChildNode, which create the list, reject duplicates,
 * set the child's ParentNode and raise AddedChildNode. Removal clears ParentNode before
 * RemovedChildNode fires. Validate walks the subtree depth first, resets this node's messages and
 * validity, then runs the OnValidate hook and an optional INodeValidator, and any Error message
 * added through AddValidationMessage marks the node invalid. A node is dirty when any of its
 * children is dirty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Ixrora.Practices.Common.Light.Collections;
using Ixrora.Practices.Common.Light.Expressions.Validation;
using Ixrora.Practices.Common.Light.Messages;

namespace Ixrora.Practices.Common.Light.TreeModel
{
    /// <summary>
    /// Implementação nuclear genérica de um nó em uma árvore lógica.
    /// Qualquer modelo de objetos pode possuir uma implementação de nó
    /// independente tipada e em vários contextos a palavra node será 
    /// adotada como sinônimo de item(ns) de classen, objeto(s), elementos, entidade(s) e etc...
    /// Todos os tipos de elementos em uma árvore lógica, sendo nós de conteiner, 
    /// coleções, grupos de tipos específicos ou atributos / valores, 
    /// implementam esta interface básica como forma de unificar a capacidade de nós possuírem
    /// e serem possuídos por outros nós em uma mesma hierarquia lógica seja qual for sua implementação final.
    /// </summary>
    [Serializable]
    public class NodeBase<T> : INode<T>, IEnumerable<T> where T : INode
    {
        #region Members

        /// <summary>
        /// Raised after a child has been stored and its ParentNode set. The handler list is not
        /// serialized, so subscribers must attach again after deserialization.
        /// </summary>
        [field: NonSerialized]
        public event Action<T> AddedChildNode;
        /// <summary>
        /// Raised after a child has left the list with its ParentNode already cleared, and by
        /// ClearChildNodes for each child. It is not serialized either.
        /// </summary>
        [field: NonSerialized]
        public event Action<T> RemovedChildNode;

        /// <summary>
        /// Optional extra check that Validate runs last. When it is null, only the children and
        /// OnValidate decide.
        /// </summary>
        private INodeValidator _validator;
        private INodeIdentifier _id;
        /// <summary>
        /// Set by the add and remove paths below. Null means this node is a root, which is where
        /// Root stops climbing.
        /// </summary>
        private INode _parent;

        // Components Serializing
        private CustomList<T> _childNodes = null;

        // Pure Serializing
        private bool _isEnabled = true;
        private bool _isVisible = true;
        private ValidationRuleCollection _validationRules = null;
        /// <summary>
        /// Reset to true at the start of every Validate. Only a failing child, a failing validator
        /// or an Error message clears it, and _wasValid keeps the result of the previous run.
        /// </summary>
        private bool _isValid = true;
        private bool _wasValid = true;
        private bool _hasValidationErrors = false;

        #endregion
        #region Public Members

        public NodeBase() { }

        /// <summary>
        /// Gets if the node is valis or not.
        /// </summary>
        public bool IsValid { get { return this._isValid; } }
        /// <summary>
        /// Gets if the node was valis or not.
        /// Usefull to recover state of IsValid property when undoing some validation action.
        /// </summary>
        public bool WasValid { get { return this._wasValid; } set { this._wasValid = value; } }
        
        /// <summary>
        /// Attaching constructor: the node registers itself with the parent, which sets ParentNode
        /// and raises the parent's AddedChildNode. When the parent is a NodeBase, its
        /// INode.AddChildNode casts this node to the parent's T, so a mismatched type throws
        /// InvalidCastException. Null throws ArgumentNullException.
        /// </summary>
        public NodeBase(INode parentNode)
            : this()
        {
            if (parentNode == null)
                throw new ArgumentNullException("parentNode");

            parentNode.AddChildNode(this);
        }

        /// <summary>
        /// Inicializa o container de nós filhos.
        /// </summary>
        public void InitializeChildNodes()
        {
            // Discards any existing list: earlier children disappear from this node but keep their
            // ParentNode, and no RemovedChildNode fires. VerifyChildNode calls it only when the
            // list is null.
            _childNodes = new CustomList<T>();
        }

        /// <summary>
        /// Gets o container de nós filhos.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual IEnumerable<T> ChildNodes
        {
            get
            {
                // Before the first child is added the list is null. A fresh empty list is returned
                // so callers can enumerate, but anything added to it is not kept by this node.
                if (_childNodes == null)
                    return new CustomList<T>();

                return _childNodes;
            }
        }

        public virtual void OrderChildNodesBy<TKey>(Func<T, TKey> keySelector)
        {
            // Does nothing while there is no child list. OrderBy is stable, so children with equal
            // keys keep their relative order. The field is replaced by a new list, so an enumerable
            // taken earlier from ChildNodes keeps the old order.
            if (this._childNodes != null)
                this._childNodes = new CustomList<T>(this._childNodes.OrderBy(keySelector));
        }

        public virtual void OrderChildNodesByDescending<TKey>(Func<T, TKey> keySelector)
        {
            // Same as OrderChildNodesBy but descending; for example, keys 1, 3, 2 come out as 3,
            // 2, 1.
            if (this._childNodes != null)
                this._childNodes = new CustomList<T>(this._childNodes.OrderByDescending(keySelector));
        }

        /// <summary>
        /// Indica se o nó possui ou não nós filhos.
        /// </summary>
        public bool HasChildNodes 
        { 
            // False both when the list was never created and after ClearChildNodes has set it back
            // to null.
            get { return this._childNodes != null && this._childNodes.Count > 0; }
        }

        /// <summary>
        /// Indica se o nó de conteiner possui ou não nós de coleção diretos ou indiretos com mensagens de erro.
        /// </summary>
        public bool HasValidationErrors { get { return _hasValidationErrors; } }

        /// <summary>
        /// Valida libremente e manualmente um nó quando de forma alguma ele é determinado 
        /// pelas regras do codificador-gerador para fazê-lo intrínsicamente.
        /// </summary>
        public INodeValidator Validator { get { return this._validator; } set { this._validator = value; } }
        
        /// <summary>
        /// Recursive: a node is dirty when any descendant reports dirty. A node without children is
        /// never dirty here; value nodes override this with their own value comparison.
        /// </summary>
        public virtual bool IsDirty 
        { 
            get 
            {
                foreach (var childNode in ChildNodes)
                {
                    if (childNode.IsDirty)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Indica se o nó está habilitado ou desabilitado.
        /// Ao desabilitar um nó, todos os filhos possuídos por ele são desabilitados,
        /// exceto nos casos de nós desabilitados a revelia marcados como isEnabled = false.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsEnabled         
        {
            get
            {
                return this._isEnabled;
            }
            set
            {
                // Disabling always applies. Enabling applies only when there is no parent or the
                // parent is enabled; for example, setting true on a child of a disabled parent
                // leaves the child disabled.
                if (!value || this.ParentNode == null || this.ParentNode.IsEnabled)
                    this._isEnabled = value;

                // The value is pushed to every child even when this node's own flag did not
                // change. Each child applies the same check against this node, so children are
                // enabled only if this node ended up enabled.
                if (HasChildNodes)
                {
                    foreach (var childNode in ChildNodes)
                    {
                        childNode.IsEnabled = value;
                    }
                }
            }
        }

        /// <summary>
        /// Indica se o nó está visível ou não.
        /// Ao ocultar um nó, todos os filhos possuídos por ele são ocultados,
        /// exceto os nós ocultados a revelia marcados como isVisible = false.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsVisible         
        {
            get
            {
                return this._isVisible;
            }
            set 
            {
                // Same rule as IsEnabled: hiding always applies and cascades. Showing applies only
                // under a visible parent or at the root, and children are shown only if this node
                // ended up visible.
                if (!value || this.ParentNode == null || this.ParentNode.IsVisible)
                    this._isVisible = value;

                if (HasChildNodes)
                {
                    foreach (var childNode in ChildNodes)
                    {
                        childNode.IsVisible = value;
                    }
                }
            }
        }

        /// <summary>
        /// Identificador único do nó. Mesmo a implementação básica deve poder gerar 
        /// este valor baseado nas informações do modelo definido e seu mapeamento.
        /// Este valor referencia as informações básicas de propriedades do tipo de um nó
        /// E PODE SER DIFERENTE DO CAMINHO COMPLETO DE UM NÓ. 
        /// No caso de uma árvore de nós genérica, a identificação não se trata do tipo e sim da definição do nó    
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual INodeIdentifier NodeId 
        { 
            get { return this._id; }
            set { this._id = value; }
        }
        
        /// <summary>
        /// Nó pai ao qual o atual nó pertence.
        /// Se o nó atual for o nó raiz, o mesmo deverá possuir um valor nulo em sua referência de nó pai.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public INode ParentNode 
        {
            get { return this._parent; }
            set
            {
                // Only the reference is stored here; the child lists of the old and new parents
                // are untouched. Use the add and remove methods to keep both sides consistent.
                if (this._parent != value)
                {
                    this._parent = value;
                }
            }
        }

        /// <summary>
        /// Obtém-se o nó raiz mais acima do nó em referência.
        /// Se esta referência de nó raiz for nula, então o nó é raiz.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public INode Root
        {
            get
            {
                // Climbs ParentNode links until one is null. For a node without a parent this
                // returns the node itself.
                INode nd = this;
                while (nd.ParentNode != null)
                    nd = nd.ParentNode;

                return nd;
            }
        }

        /// <summary>
        /// Obtém-se o nó filho atual baseado em seu índice na coleção.
        /// Se a coleção de nós filhos estiver nula, retorna-se nulo.
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public T this[int idx]
        {
            get
            {
                // Returns default(T) when there are no children. Otherwise the index goes straight
                // to the list, so the list's bounds apply.
                return GetChildNodeAt(idx);
            }
        }

        // Objetos de Mensagens
        private MessageCollection _validationMessages; // Item serializado //
        // Mensagens de erro do nó
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEnumerable<IMessage> ValidationMessages
        {
            // Null until the first AddValidationMessage, and null again after each Validate or
            // ClearChildNodes, so callers must handle null.
            get { return this._validationMessages; }
        }

        public Ixrora.Practices.Common.Light.Expressions.Validation.ValidationRuleCollection ValidationRules
        {
            get { return this._validationRules; }
        }

        /// <summary>
        /// Processo de validação da hierarquia de um contêiner.
        /// A estratégia de validação percorre todos os atributos até os interiores de todas as coleções / agrupamentos
        /// contidas em um contêiner, verificando sua validade e as validades dos conceitos que cada nó encerra
        /// O resultado de cada processo de validação de nós filhos pode terminar por afetar o estado de nós pais nessa estrutura hierarquica.
        /// Devem existir, sempre, critérios de validação para nós.
        /// </summary>
        public bool Validate()
        {
            // State is reset before checking, so the result reflects only this run. Messages from
            // earlier, including ones added by hand before calling Validate, are dropped.
            this._wasValid = this._isValid;
            this._isValid = true;
            this._hasValidationErrors = false;

            if (this._validationMessages != null)
                this._validationMessages = null;

            // When ShouldValidate returns false, the node counts as valid and keeps no messages.
            if (this.ShouldValidate())
            {
                if (HasChildNodes)
                {
                    // Every child is validated even after one fails, so each descendant collects
                    // its own messages. A failing child makes this node invalid but does not set
                    // its HasValidationErrors.
                    foreach (var childNode in ChildNodes)
                    {
                        if (!childNode.Validate())
                            this._isValid = false;
                    }
                }

                // Runs after the children. Its return value is not used here: a subclass reports
                // failure by adding an Error message, which clears _isValid through
                // AddValidationMessage.
                OnValidate();

                // The validator runs last and can still fail a node that passed every other check.
                if (this._validator != null)
                {
                    if (!this._validator.Validate(this))
                        this._isValid = false;
                }
            }

            return this._isValid;
        }

        // Implementação de Validação
        protected virtual bool OnValidate()
        {
            // The default hook checks nothing; ValueNodeBase overrides it with the required-value
            // check.
            return true;
        }

        /// <summary>
        /// Adiciona um range de nós filhos.
        /// </summary>
        public virtual void AddRange(IEnumerable<T> children)
        {
            // Null is ignored. Children are added one at a time, so a duplicate throws after the
            // earlier ones are already attached.
            if (children != null)
            {
                foreach (T child in children)
                {
                    AddChildNode(child);
                }
            }
        }

        /// <summary>
        /// Insere um processamento filho em uma coleção de filhos subordinada a este nó
        /// em um índice pré-determinado. A falta de um nó filho e a não definição de um índice
        /// resulta na não execução do método com erro...
        /// </summary>
        /// <param name="childNode">Nó filho a ser inserido na coleção de nós filhos do nó corrente</param>
        public virtual void InsertChildNode(int idx, T childNode)
        {
            // Creates the list on first use and rejects a child that is already present before
            // inserting, so a duplicate leaves the list unchanged.
            VerifyChildNode(childNode);
            this._childNodes.Insert(idx, childNode);
            // ParentNode is set only after the child is stored, so AddedChildNode handlers see the
            // child in place with its parent set.
            OnAddedChildNode(childNode);
        }

        /// <summary>
        /// Adiciona um processamento filho em uma coleção de filhos subordinada a este nó
        /// </summary>
        /// <param name="childNode">Nó filho a ser adicionado na coleção de nós filhos do nó corrente</param>
        public virtual void AddChildNode(T childNode)
        {
            // Appends at the end, with the same checks and notifications as InsertChildNode.
            VerifyChildNode(childNode);
            this._childNodes.Add(childNode);
            OnAddedChildNode(childNode);
        }

        /// <summary>
        /// Adiciona-se um range de nós na estrutura de nós filhos do nó.
        /// Esta operação verifica todos os nós filhos um a um para que não existam escorregamentos na adição dos mesmos.
        /// Nós filhos com linhagens diferentes (ex: filho de outro nó pai) NÃO PODEM SER ADICIONADOS!
        /// O nó transiciona para este nó caso não exista referência anterior de nó pai, mas NÃO PODE ser
        /// filho de mais de um nó concorrentemente (ex: é responsabilidade do codificador verificar
        /// se o nó possuía um nó pai antes da adição do item como nó filho de outro conteiner)
        /// </summary>
        /// <param name="childNodes2Add"></param>
        public virtual void AddChildNodes(IEnumerable<T> childNodes2Add)
        {
            // Same as AddRange: null is ignored and a duplicate throws partway through.
            if (childNodes2Add != null)
            {
                foreach (var childNode in childNodes2Add)
                {
                    AddChildNode(childNode);
                }
            }
        }

        private void OnAddedChildNode(T childNode)
        {
            childNode.ParentNode = this;
            if (this.AddedChildNode != null)
                this.AddedChildNode(childNode);
        }

        // Adição de Mensagens de Validação
        public void AddValidationMessage(IMessage msg)
        {
            if (msg == null)
                throw new ArgumentNullException("msg");

            // The collection is created here on first use; Validate and ClearChildNodes set it
            // back to null.
            if (this._validationMessages == null)
                this._validationMessages = new MessageCollection();

            // Only Error messages change state, and only this node's. Other message types are
            // stored without affecting IsValid, and the change lasts until the next Validate
            // resets the flags.
            if (msg.MessageType == MessageType.Error)
            {
                this._hasValidationErrors = true;
                this._isValid = false;
            }

            this._validationMessages.Add(msg);
        }

        private void VerifyChildNode(T childNode)
        {
            // Creating the list here is what lets the add and insert methods work on a node that
            // never had children.
            if (this._childNodes == null)
            {
                InitializeChildNodes();
            }

            // The check uses the list's Contains, so it rests on T's equality. A node equal to an
            // existing child is rejected with InvalidOperationException.
            if (HasChildNodes)
            {
                // Verificação do processamento filho
                if (this._childNodes.Contains(childNode))
                    throw new InvalidOperationException(
                        string.Format("Node \"{0}\" cannot be added twice as \"{1}\" child!", childNode.GetFullName(), this.GetFullName()));
            }
        }

        /// <summary>
        /// Remove um range de nós filhos.
        /// Algums nós filhos podem estar faltantes e nulos.
        /// </summary>
        /// <param name="startIdx">Índice do início do range de nós a retirar da coleção de nós filhos definida no contêiner.</param>
        /// <param name="count">Contagem a partir do nó fonte de nós a ser eliminados da coleção de nós filhos.</param>
        public virtual void RemoveRange(int startIdx, int count)
        {
            // count is reused as the last index of the range. For example, startIdx 2 and count 3
            // give 4, and the loop removes indices 4, 3 and 2. Going backwards keeps the lower
            // indices valid while the list shrinks, and a count of 0 makes the loop not run.
            count = startIdx + count - 1; // Fim do range de elementos começando pelo fim...
            for (int j = count; j >= startIdx; j--) // Itera a partir do fim
            {
                RemoveChildNode(this[j], j); // Remove o item do final...
            }
        }

        /// <summary>
        /// Remove o filho relacionado em função da chamada do método.
        /// </summary>
        /// <param name="idx">Índice do elemento na coleção de nós filhos.</param>
        public virtual void RemoveChildNodeAt(int idx)
        {
            // Goes through the indexer, so the same bounds apply. The node is detached and
            // RemovedChildNode fires.
            RemoveChildNode(this[idx], idx);
        }

        /// <summary>
        /// Remove um nó filho da coleção de nós filhos caso o mesmo exista na coleção de nós filhos.
        /// </summary>
        /// <param name="childNode"></param>
        /// <returns></returns>
        public virtual bool RemoveChildNode(T childNode)
        {
            bool ret = false;
            if (HasChildNodes)
            {
                // Finds the child by the list's equality and removes it at that index. Returns
                // false, with no event, when the child is absent or there are no children.
                int idxChild = this._childNodes.IndexOf(childNode);
                if (idxChild > -1)
                {
                    ret = true;
                    RemoveChildNode(childNode, idxChild);
                }
            }

            return ret;
        }

        /// <summary>
        /// False when there are no children, without calling match.
        /// </summary>
        public bool Exists(Predicate<T> match)
        {
            return HasChildNodes && this._childNodes.Exists(match);
        }

        private void RemoveChildNode(T childNode, int idxChild)
        {
            // Order matters: the child leaves the list and loses its parent before
            // RemovedChildNode fires, so handlers see it fully detached.
            this._childNodes.RemoveAt(idxChild);
            childNode.ParentNode = null;
            OnChildNodeRemoved(childNode);
        }

        private void OnChildNodeRemoved(T childNode)
        {
            if (this.RemovedChildNode != null)
                this.RemovedChildNode(childNode);
        }

        /// <summary>
        /// Remove todos os nós filhos e as mensagens de validação do nó.
        /// </summary>
        public void ClearChildNodes()
        {
            if (HasChildNodes)
            {
                // As in RemoveChildNode, the children leave the list and lose their ParentNode
                // before each is announced as removed.
                T[] removed = this._childNodes.ToArray();
                this._childNodes.Clear();
                foreach (T cNode in removed)
                {
                    cNode.ParentNode = null;
                    OnChildNodeRemoved(cNode);
                }
                // Nulling the list makes HasChildNodes false and lets the next add create a new
                // list. Validation messages are cleared only in this branch, so a node without
                // children keeps its messages.
                this._childNodes = null;
                if (this._validationMessages != null)
                {
                    this._validationMessages.Clear();
                    this._validationMessages = null;
                }
            }
        }

        /// <summary>
        /// Retorna o tipo de nó definido como nó filho na determinada posição como filho ou null caso 
        /// não seja possível atender a requisição baseada no índice solicitado
        /// </summary>
        /// <param name="idx">Valor de -1 a X, onde X é o resultado de ChildNodesCount - 1.</param>
        /// <returns>Retorna o tipo de nó definido como nó filho na determinada posição como filho e null se não for encontrado</returns>
        public T GetChildNodeAt(int idx)
        {
            T cn = default(T);
            if (HasChildNodes)
            {
                cn = this._childNodes[idx];
            }

            return cn;
        }

        /// <summary>
        /// Retorna informações sobre o nó filho.
        /// </summary>
        /// <param name="childNode"></param>
        /// <returns></returns>
        public bool HasChildNode(T childNode)
        {
            return HasChildNodes && this._childNodes.Contains(childNode);
        }

        /// <summary>
        /// Contador do número de filhos / coleções / grupos
        /// </summary>
        public int ChildNodesCount
        {
            // 0 when the list is null or empty.
            get { return HasChildNodes ? this._childNodes.Count : 0; }
        }

        #region INode Implementation

        /// <summary>
        /// These INode entry points cast to T, so passing a node of another type throws
        /// InvalidCastException.
        /// </summary>
        IEnumerable<INode> INode.ChildNodes { get { return this.ChildNodes.Cast<INode>(); } }
        void INode.AddChildNode(INode childNode) { AddChildNode((T)childNode); }
        bool INode.RemoveChildNode(INode childNode) { return RemoveChildNode((T)childNode); }
        INode INode.GetChildNodeAt(int idx) { return GetChildNodeAt(idx); }
        bool INode.HasChildNode(INode childNode) { return HasChildNode((T)childNode); }

        #endregion
        #endregion

        #region Enumerable Members

        /// <summary>
        /// Retorna um IEnumerator à partir dos nós filhos do nó solicitado
        /// </summary>
        /// <returns>Informação sobre o iterador os nós filhos</returns>
        public IEnumerator<T> GetEnumerator()
        {
            IEnumerator<T> enm = default(IEnumerator<T>);
            // ChildNodes never returns null, so this always gives an enumerator, over an empty
            // list when there are no children.
            if (ChildNodes != null)
                enm = ChildNodes.GetEnumerator();

            return enm;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }
}
