/*
 * Wraps one typed value in a tree node and compares it with an original value to report changes.
 * Every write goes through SetAttributeValue, which stores the value and, when the value is itself
 * a node, detaches the old one and attaches the new one as a child. It then raises
 * TypedValueChanged and ValueChanged. OnValidate adds a cached Error message when a required node has no value,
 * which NodeBase.Validate turns into an invalid result. WriteValue renders the value as a request
 * parameter, either raw or as a quoted script string.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using Ixrora.Practices.Common.Light.Expressions;
using Ixrora.Practices.Common.Light.Messages;
using Ixrora.Practices.Common.Light.MVC.View;

namespace Ixrora.Practices.Common.Light.TreeModel
{
    /// <summary>
    /// Implementação nuclear genérica simplificada de um nó valor para uso na representação genérica de um atributo na camada de objetos do software.
    /// Atributos / valores são encerrados por nós específicos dentro da hierarquia de nós 
    /// onde os nós específicos que são encerrados são nós de valores (porém, não limitando-se a eles somente)
    /// Nós valores nunca possuem nós filhos e, por origem da nomenclatura atribuída, são 'valores'.
    /// </summary>
    [Serializable]
    public class ValueNodeBase<T, CT> : NodeBase<CT>, IValueNode<T>, IMVCViewArgumentValue where CT : INode
    {
        // Outros Eventos...
        [field: NonSerialized]
        public event ValueNodeValueChangedEventHandler ValueChanged;

        public Func<bool> If { get { return _if; } set { _if = value; } }
        #region Components Serializing

        /// <summary>
        /// _currentValue is what Value returns and _value is what SetAttributeValue compares
        /// against. That method writes both together, so they stay equal.
        /// </summary>
        private T _currentValue;
        /// <summary>
        /// Baseline for IsDirty. It is set only explicitly or by the value constructor, never by
        /// later writes to Value.
        /// </summary>
        private T _originalValue;
        private T _defaultValue;
        private bool _isRequired;

        #endregion

        #region Pure Serializing

        /// <summary>
        /// Built on the first failed required check and reused by later runs. Validate drops the
        /// message list each time, so the message does not pile up.
        /// </summary>
        private NodeValidationMessage _requiredMsg;
        private T _value; // Valor

        #region Properties

        #region NodeIdentifier Members
        /// <summary>
        /// Permite que o nó seja configurado para ter seu identificador dinâmico sempre criado
        /// com o valor do nó sendo usado como fator de distintividade ao invés do índice na coleção.
        /// O padrão é definido como verdadeiro pois isso pode afetar as expectativas dos desenvolvedores
        /// quanto à implementação personalizada de cada um dos nós em um objeto envelopador
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool CreateDynamicNodeIdentifierOnValue
        {
            get { return true; }
        }
        #endregion

        /// <summary>
        /// Set value nd nullable values from string
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetValue(string value)
        {
            // Null or empty text clears the value to default(T). Other text goes to
            // SetValueFromStringInternal, which does nothing in this class, so non-empty strings
            // are ignored unless a subclass parses them.
            if (!String.IsNullOrEmpty(value))
                SetValueFromStringInternal(value);
            else
                ClearValue();
        }

        protected virtual void SetValueFromStringInternal(string value)
        {
        }
        #endregion
        #endregion
        #region Public Members
        #region Event Handling
        #endregion
        /// <summary>
        /// Construtor padrão vazio.
        /// </summary>
        public ValueNodeBase() { }

        /// <summary>
        /// Joins the parent through NodeBase's constructor before any value is set.
        /// </summary>
        public ValueNodeBase(INode parentNode) : base(parentNode) { }
        /// <summary>
        /// Construtor que recebe o atributo nativo.
        /// </summary>
        /// <param name="value">Valor a ser definido como nativo</param>
        public ValueNodeBase(T value)
            : this()
        {
            // Value goes through the full setter, so a node value is attached as a child.
            // OriginalValue is then set to the same value, so the new node starts clean.
            Value = value;
            OriginalValue = value;
        }

        [field: NonSerialized]
        public event ValueNodeValueChangedEventHandler<T, CT> TypedValueChanged;

        #region Properties

        /// <summary>
        /// Valor por omissão da propriedade conforme os metadados de definição de um atributo.
        /// Somente readonly pois é definido pelo tipo do valor nativo.
        /// </summary>                
        [ReadOnly(true)]
        [Description("Valor por omissão.")]
        [DisplayName("Valor por omissão")]
        [Category("Data")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public T DefaultValue
        {
            get
            {
                // Caches GetDefaultValue, but keeps only a result that differs from default(T).
                // When the method returns default(T), such as 0 for int, it is called again on
                // every read.
                if (Equals(_defaultValue, default(T)))
                    _defaultValue = (T)GetDefaultValue();

                return _defaultValue;
            }
        }

        /// <summary>
        /// Pergunta para verificar se o valor é diferente de nulo
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual bool HasValue
        {
            // For a non-nullable value type this is always true. For T? or a reference type it is
            // false only for null.
            get { return Value != null; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual bool IsRequired
        {
            get
            {
                return _isRequired;
            }
            set
            {
                _isRequired = value;
            }
        }

        /// <summary>
        /// Atributo de valor nativo do atributo.
        /// </summary>
        [DefaultValue(null)]
        [Description("Valor do atributo em formato nativo.")]
        [DisplayName("Valor definido")]
        [Category("Data")]
        public virtual T Value
        {
            get
            {
                return this._currentValue;
            }
            set
            {
                // A real change through this setter always raises TypedValueChanged and updates
                // child nodes; call SetAttributeValue directly to suppress either.
                SetAttributeValue(value, true, true);
            }
        }

        /// <summary>
        /// Valor original (the break point) obtido à partir do valor nativo.
        /// </summary>
        [DefaultValue(null)]
        [Description("Valor original do atributo em formato nativo.")]
        [DisplayName("Valor original definido")]
        [Category("Data")]
        public virtual T OriginalValue
        {
            get
            {
                return _originalValue;
            }
            set
            {
                _originalValue = value;
            }
        }

        object IValueNode.OriginalValue
        {
            get
            {
                return OriginalValue;
            }
            set
            {
                // The cast throws when the object is not a T.
                OriginalValue = (T)value;
            }
        }
        object IValueNode.DefaultValue
        {
            get
            {
                // Returns GetDefaultValue directly, not the cached DefaultValue.
                return GetDefaultValue();
            }
        }
        object IValueNode.Value
        {
            get
            {
                return Value;
            }
            set
            {
                Value = (T)value;
            }
        }
        object IValueWrapper.Value
        {
            get
            {
                return Value;
            }
            set
            {
                Value = (T)value;
            }
        }

        public override bool IsDirty
        {
            get
            {
                // Both null is clean, and a value cleared while an original exists is dirty.
                // Otherwise Equals decides: original 5 and value 6 is dirty, and a value set while
                // OriginalValue is still null compares unequal and is dirty.
                if (Value == null && OriginalValue == null)
                {
                    return false;
                }
                else if (Value == null)
                {
                    return true;
                }
                else if (!Value.Equals(OriginalValue))
                {
                    return true;
                }
                else
                {
                    // Equal values still count as dirty when a child is dirty, which covers a
                    // value that is itself a node attached as a child.
                    if (HasChildNodes)
                    {
                        foreach (CT cNode in ChildNodes)
                        {
                            if (cNode.IsDirty)
                                return true;
                        }
                    }
                    return false;
                }
            }
        }
        #endregion

        /// <summary>
        /// Retorna o valor padrão do tipo do atributo contido na implementação base de um atributo
        /// </summary>
        /// <returns></returns>
        public virtual object GetDefaultValue()
        {
            return default(T);
        }

        /// <summary>
        ///Efetua a atualização do valor para o valor padrão.
        /// </summary>
        public void ResetValue()
        {
            // Uses default(T), not DefaultValue, and goes through the Value setter, so a change
            // event fires.
            Value = default(T);
        }

        /// <summary>
        /// Atualiza o atributo de valor do atributo.
        /// </summary>
        /// <param name="value">Valor para atualização</param>
        /// <param name="triggerValueChanged">Determina se o disparo do evento de alteração de valor será reportado ou não.</param>
        public void SetAttributeValue(T value, bool triggerValueChanged, bool changeParent)
        {
            // Static Equals treats two nulls as equal, so writing the same value again does
            // nothing and raises no event.
            if (!Equals(this._value, value))
            {
                var oldValue = this._value;
                if (oldValue != null)
                {
                    if (changeParent)
                    {
                        // With changeParent, an old value that is a node is detached before the
                        // new one is attached. For example, replacing node A with node B leaves A
                        // without a parent and B as a child of this node.
                        if (oldValue is INode) { ((INode)this).RemoveChildNode(((INode)oldValue)); }
                    }
                }
                this._value = value;
                this._currentValue = value;
                // Attaching goes through INode.AddChildNode, which casts to CT. A node value of
                // another type throws InvalidCastException, and one already among the children
                // throws InvalidOperationException.
                if (value is INode && changeParent)
                    ((INode)this).AddChildNode((INode)value);
                // oldValue holds the value from before this call, so handlers receive the exact
                // transition.
                if (triggerValueChanged)
                    OnValueChanged(value, oldValue);
            }
        }

        /// <summary>
        /// Retorna o valor do atributo não como formatado e sim desformatado...
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string ret = null;
            // Returns null, not an empty string, when there is no value.
            if (HasValue)
                ret = Value.ToString();
            return ret;
        }

        protected virtual void ClearValue()
        {
            // The clearing step SetValue uses for empty text; it goes through the Value setter.
            Value = default(T);
        }

        /// <summary>
        /// Método para validação de um nó atual. 
        /// O método é executado logo após a validação dos nós filhos ocorrer.
        /// </summary>
        protected override bool OnValidate()
        {
            bool isValid = base.OnValidate();
            // NodeId must be set, because its Label and Name build the message. Adding the Error
            // message is what fails the node, since NodeBase.Validate ignores this method's return
            // value.
            if (IsRequired && !HasValue)
            {
                isValid = false;
                if (this._requiredMsg == null)
                    this._requiredMsg =
                        new NodeValidationMessage(GetRequiredMessageUniqueId())
                        {
                            Text = string.Format("Atributo \"{0}\" é obrigatório!", NodeId.Label),
                            MessageType = MessageType.Error
                        };

                AddValidationMessage(this._requiredMsg);
            }

            return isValid;
        }
        #endregion

        #region Events (and delegates consumption)

        /// <summary>
        /// Método disparado quando o valor do atributo muda
        /// </summary>
        protected virtual void OnValueChanged(object value, object oldValue)
        {
            if (TypedValueChanged != null)
            {
                // Handlers get this node plus the new and old values cast back to T.
                TypedValueChanged(new ValueNodeValueChangedEventArguments<T, CT>
                    {
                        Attribute = this,
                        NewValue = (T)value,
                        OldValue = (T)oldValue
                    });
            }
            if (ValueChanged != null)
            {
                // Handlers that hold the node as IValueNode get the same values as object.
                ValueChanged(new ValueNodeValueChangedEventArguments
                    {
                        Attribute = this,
                        NewValue = value,
                        OldValue = oldValue
                    });
            }
        }

        private string GetRequiredMessageUniqueId()
        {
            // For example, a NodeId named Age gives the id AgeRequiredMsg.
            return string.Format("{0}RequiredMsg", NodeId.Name);
        }

        #region IMVCViewNodeValue Members

        public void WriteValue(MVCViewArgument arg, TextWriter writer, bool writeArgumentName, bool isClientSide)
        {
            // Client output is a script string expression such as 'Age=' + '30'. Backslashes are
            // doubled before quotes are escaped; the reverse order would double the backslashes
            // added for the quotes. For example, O'Brien becomes 'O\'Brien'.
            if (isClientSide)
            {
                if (writeArgumentName)
                    writer.Write("'{0}=' + ", arg.Name);

                // Convert.ToString returns an empty string for null, so a missing value writes ''.
                writer.Write("'{0}'", Convert.ToString(Value, writer.FormatProvider).Replace("\\", "\\\\").Replace("'", "\\'"));
            }
            else
            {
                if (writeArgumentName)
                    writer.Write("{0}=", arg.Name);

                // Server output is written as is, such as Age=30, with no escaping.
                writer.Write("{0}", Value);
            }
        }
        #endregion
        #endregion

        private Func<bool> _if;
    }

    /// <summary>
    /// Simple node implementation
    /// </summary>
    /// <typeparam name="T">Atribute value type.</typeparam>
    [Serializable]
    public class ValueNodeBase<T> : ValueNodeBase<T, INode>
    {
        /// <summary>
        /// Basic constructor
        /// </summary>
        public ValueNodeBase() : base() { }
        /// <summary>
        /// Basic constructor
        /// </summary>
        /// <param name="parentNode">Parent Node.</param>
        public ValueNodeBase(INode parentNode) : base(parentNode) { }
        /// <summary>
        /// Basic constructor
        /// </summary>
        /// <param name="value">Native attribute value. '</param>
        public ValueNodeBase(T value) : base(value) { }
    }
}
